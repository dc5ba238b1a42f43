// Stand-in for the Unity engine's namespaces that the game's scripts import and take nothing from (uGUI, serialization).
// A namespace reaches another assembly only through a type in it, so each holds one internal marker type.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Serialization
{
    internal static class NamespaceMarker
    {
    }
}
