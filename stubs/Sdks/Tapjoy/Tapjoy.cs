// Stand-in for the Tapjoy SDK: the scripts import its namespace and call nothing.
namespace Tapjoy { class Namespace { } }
