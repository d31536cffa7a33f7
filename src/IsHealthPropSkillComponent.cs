using Entitas;

/// <summary>
/// No code of the game reads or writes it; it keeps its lookup slot.
/// </summary>
[Game]
public class IsHealthPropSkillComponent : IComponent {
}
