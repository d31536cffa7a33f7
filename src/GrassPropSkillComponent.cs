using Entitas;

/// <summary>
/// Grass prop held by a tank: on/off and frames it lasts.
/// </summary>
[Game]
public class GrassPropSkillComponent : IComponent {
    public bool isOn;
    public float holdOnTime;
}
