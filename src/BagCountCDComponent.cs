using Entitas;

/// <summary>
/// Time for one shell of the bag to reload.
/// </summary>
[Game]
public class BagCountCDComponent : IComponent {
    public float time;
}
