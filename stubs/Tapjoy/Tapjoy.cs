// Stand-in for the Tapjoy SDK's namespace: imported by the game, nothing in it is used.
namespace Tapjoy
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
