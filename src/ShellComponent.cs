/*
 * Dataless flag marking an entity as a shell; ShellMoveSystem's group requires it.
 */
using Entitas;

[Game]
public class ShellComponent : IComponent {
}
