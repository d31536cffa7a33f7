using Entitas;

/// <summary>
/// Shells left in the bag.
/// </summary>
[Game]
public class CurrentBagCountComponent : IComponent {
    public int value;
}
