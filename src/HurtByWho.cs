using Entitas;

/// <summary>
/// Name and id of the last tank that hurt this one.
/// </summary>
[Game]
public class HurtByWho : IComponent {
    public string name;
    public int id;
}
