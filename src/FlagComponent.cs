using Entitas;

/// <summary>
/// Country flag shown over a tank.
/// </summary>
[Game]
public class FlagComponent : IComponent {
    public string flagName;
}
