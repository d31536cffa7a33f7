using Entitas;

/// <summary>
/// Move speed on top of the base: the extra, the level part and the percent applied.
/// </summary>
[Game]
public class ExtraSpeedComponent : IComponent {
    public float extraSpeed;
    public float levelSpeed;
    public float percent;
}
