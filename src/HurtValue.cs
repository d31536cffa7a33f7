using Entitas;

/// <summary>
/// Damage a shell deals.
/// </summary>
[Game]
public class HurtValue : IComponent {
    public float hurtValue;
}
