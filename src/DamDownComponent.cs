using Entitas;

/// <summary>
/// Factor on the damage a shielded tank takes.
/// </summary>
[Game]
public class DamDownComponent : IComponent {
    public float value;
}
