/*
 * Distance to the locked target, rewritten by TankLockSystem on every frame a lock holds.
 */
using Entitas;

[Game]
public class TankLockDistComponent : IComponent {
    public float dist;
}
