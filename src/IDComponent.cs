using Entitas;

/// <summary>
/// Id of a tank; shells carry their tank's id.
/// </summary>
[Game]
public class IDComponent : IComponent {
    public int ID;
}
