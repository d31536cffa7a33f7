// Stand-in for the Unity engine's UnityEngine.Networking: imported by the game, nothing in it is used.
namespace UnityEngine.Networking
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
