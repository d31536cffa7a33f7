// Stand-in for Easy Save 2's ES2Types namespace: imported by the game, nothing in it is used.
namespace ES2Types
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
