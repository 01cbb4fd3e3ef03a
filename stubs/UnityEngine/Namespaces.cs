// Namespaces the scripts import that need no member here.
namespace UnityEngine.Purchasing { class Namespace { } }
namespace UnityEngine.Networking { class Namespace { } }
