using Entitas;

/// <summary>
/// Tank locked on now, and the one locked before.
/// </summary>
[Game]
public class LockTargetComponent : IComponent {
    public GameEntity now;
    public GameEntity last;
}
