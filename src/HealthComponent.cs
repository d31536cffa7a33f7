using Entitas;

/// <summary>
/// Full health.
/// </summary>
[Game]
public class HealthComponent : IComponent {
    public float Health;
}
