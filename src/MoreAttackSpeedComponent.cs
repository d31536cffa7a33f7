using Entitas;

/// <summary>
/// Attack speed from the level and skin, and the buff on top.
/// </summary>
[Game]
public class MoreAttackSpeedComponent : IComponent {
    public float attackSpeed;
    public float AttackSpeedBuff;
}
