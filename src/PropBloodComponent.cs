/*
 * Dataless Entitas flag on the Game context: only its presence on an entity matters.
 */
using Entitas;

[Game]
public class PropBloodComponent : IComponent {
}
