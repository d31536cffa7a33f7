/*
 * Entitas Game component with a flag saying whether the tank may fire.
 */
using Entitas;

[Game]
public class TankCanFireComponent : IComponent {
    public bool canFire;
}
