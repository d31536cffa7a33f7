// Stand-in for the Game Data Editor asset's namespace: imported by the game, nothing in it is used.
namespace GameDataEditor
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
