using Entitas;

/// <summary>
/// Distance a shell flies before it falls.
/// </summary>
[Game]
public class ShellMaxDistComponent : IComponent {
    public float maxDist;
}
