using Entitas;

/// <summary>
/// Attack power of a tank or the damage a shell carries.
/// </summary>
[Game]
public class AttackComponent : IComponent {
    public float attack;
}
