// Stand-in for Code Stage Anti-Cheat Toolkit's obscured types namespace: imported by the game, nothing in it is used.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    // A namespace with no type in it is not seen by other assemblies: this empty type keeps it there.
    internal static class NamespaceMarker { }
}
