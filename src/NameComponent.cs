/*
 * Holds a name string on an entity of the Game context.
 */
using Entitas;

[Game]
public class NameComponent : IComponent {
    public string name;
}
