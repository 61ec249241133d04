// Stands in for the Unity engine: the UnityEngine.Networking namespace, which src imports but does not use.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
