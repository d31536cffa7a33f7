using Entitas;

/// <summary>
/// Shells a full bag holds.
/// </summary>
[Game]
public class BagCountComponent : IComponent {
    public int bagCount;
}
