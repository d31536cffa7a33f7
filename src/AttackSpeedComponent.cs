using Entitas;

/// <summary>
/// Base attack speed of a tank.
/// </summary>
[Game]
public class AttackSpeedComponent : IComponent {
    public float attackSpeed;
}
