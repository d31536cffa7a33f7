/*
 * Holds the speed that MoveSpeedSystem writes from a tank's ExtraSpeed whenever that changes.
 */
using Entitas;

[Game]
public class MoveSpeedComponent : IComponent {
    public float speed;
}
