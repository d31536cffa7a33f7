/*
 * Dataless Game-context flag component; an entity either carries it or not.
 */
using Entitas;

[Game]
public class ShellExplosionComponent : IComponent {
}
