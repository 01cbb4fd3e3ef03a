// Stand-in for LionFramework's UI: the scripts import its namespace and call nothing.
namespace LionFramework.UI { class Namespace { } }
