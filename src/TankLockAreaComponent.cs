/*
 * Entitas Game component storing a float area value for a tank.
 */
using Entitas;

[Game]
public class TankLockAreaComponent : IComponent {
    public float area;
}
