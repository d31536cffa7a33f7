/*
 * Entitas Game component holding a shell speed as a float.
 */
using Entitas;

[Game]
public class ShellSpeedComponent : IComponent {
    public float shellSpeed;
}
