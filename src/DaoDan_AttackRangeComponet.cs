using Entitas;

/// <summary>
/// Blast radius of a missile.
/// </summary>
[Game]
public class DaoDan_AttackRangeComponet : IComponent {
    public float value;
}
