using Entitas;

/// <summary>
/// Health prop held by a tank: on/off and the health it gives.
/// </summary>
[Game]
public class HealthPropSkillComponent : IComponent {
    public bool isOn;
    public float addHealth;
}
