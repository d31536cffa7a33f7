using Entitas;

/// <summary>
/// Id of the grass patch a tank hides in, 0 when none.
/// </summary>
[Game]
public class InGrassComponent : IComponent {
    public int id;
}
