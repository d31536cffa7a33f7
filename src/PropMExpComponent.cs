/*
 * Dataless Entitas flag for the Game context; only whether an entity has it matters.
 */
using Entitas;

[Game]
public class PropMExpComponent : IComponent {
}
