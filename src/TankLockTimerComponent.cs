/*
 * Entitas component of the Game context that gives an entity one float, timer.
 */
using Entitas;

[Game]
public class TankLockTimerComponent : IComponent {
    public float timer;
}
