using Entitas;

/// <summary>
/// Whether shells pass through tanks.
/// </summary>
[Game]
public class ThroughComponent : IComponent {
    public bool through;
}
