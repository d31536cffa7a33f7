// Stand-in for the Unity engine's UnityEngine.AI: imported by the game, nothing in it is used.
namespace UnityEngine.AI
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
