using Entitas;

/// <summary>
/// The character entity that moves with this one.
/// </summary>
[Game]
public class CharacterMoveComponent : IComponent {
    public GameEntity value;
}
