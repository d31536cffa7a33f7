using Entitas;

/// <summary>
/// Mine prop held by a tank: on/off, mines left, frames a mine lasts, its radius and damage.
/// </summary>
[Game]
public class MinePropSkillComponent : IComponent {
    public bool isOn;
    public int count;
    public float HoldOnTime;
    public float r;
    public float hurt;
}
