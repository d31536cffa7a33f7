/*
 * Holds an integer count on an entity of the Game context.
 */
using Entitas;

[Game]
public class OutputCountComponent : IComponent {
    public int count;
}
