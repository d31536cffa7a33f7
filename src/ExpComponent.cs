using Entitas;

/// <summary>
/// Experience needed for the next level.
/// </summary>
[Game]
public class ExpComponent : IComponent {
    public int Exp;
}
