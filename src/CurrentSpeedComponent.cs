using Entitas;

/// <summary>
/// Speed a shell flies at now.
/// </summary>
[Game]
public class CurrentSpeedComponent : IComponent {
    public float currentSpeed;
}
