/*
 * Dataless flag marking an entity as a tank; the tank groups of PropSkillSystem, RenderSystem and
 * TankLockSystem match it.
 */
using Entitas;

[Game]
public class TankComponent : IComponent {
}
