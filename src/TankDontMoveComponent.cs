/*
 * Entitas Game component with a single bool value for a tank.
 */
using Entitas;

[Game]
public class TankDontMoveComponent : IComponent {
    public bool value;
}
