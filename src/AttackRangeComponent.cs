using Entitas;

/// <summary>
/// Blast radius of a shell.
/// </summary>
[Game]
public class AttackRangeComponent : IComponent {
    public float attackRange;
}
