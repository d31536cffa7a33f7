/*
 * Flag TankLockSystem sets on the player's tank while it holds a lock and clears in Unlock.
 */
using Entitas;

[Game]
public class TankLockComponent : IComponent {
}
