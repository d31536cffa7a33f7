using Entitas;

/// <summary>
/// A prop touched by a tank: the prop and the other entity.
/// </summary>
[Game]
public class CollisionComponent : IComponent {
    public GameEntity self;
    public GameEntity other;
}
