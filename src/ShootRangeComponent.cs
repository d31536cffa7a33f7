/*
 * Tank's shoot range; TankLockSystem locks only tanks within this distance and aims free shots
 * this far ahead.
 */
using Entitas;

[Game]
public class ShootRangeComponent : IComponent {
    public float shootRange;
}
