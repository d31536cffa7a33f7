using Entitas;

/// <summary>
/// Attack-speed prop held by a tank: on/off, frames it lasts, the speed it gives.
/// </summary>
[Game]
public class MoreAttackPropSkillComponent : IComponent {
    public bool isOn;
    public float holdOnTime;
    public float attackSpeed;
}
