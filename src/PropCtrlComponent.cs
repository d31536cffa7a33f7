/*
 * Dataless Entitas flag on the Game context; an entity either carries it or not.
 */
using Entitas;

[Game]
public class PropCtrlComponent : IComponent {
}
