/*
 * Entitas Game component carrying a single float value on an entity.
 */
using Entitas;

[Game]
public class PropValueComponent : IComponent {
    public float value;
}
