using Entitas;

/// <summary>
/// Brambles prop held by a tank: on/off, frames it lasts and its area.
/// </summary>
[Game]
public class BramblesPropSkillComponent : IComponent {
    public bool isOn;
    public float holdOnTime;
    public float x;
    public float z;
}
