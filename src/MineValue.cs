using Entitas;

/// <summary>
/// Damage and radius of a laid mine.
/// </summary>
[Game]
public class MineValue : IComponent {
    public float hurtValue;
    public float r;
}
