using Entitas;

/// <summary>
/// Damage a missile carries.
/// </summary>
[Game]
public class DaoDanAttackComponent : IComponent {
    public float value;
}
