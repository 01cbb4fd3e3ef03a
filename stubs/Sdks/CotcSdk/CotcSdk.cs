// Stand-in for the CotC SDK: the scripts import its namespace and call nothing.
namespace CotcSdk { class Namespace { } }
