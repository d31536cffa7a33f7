/*
 * Field-less game component; only its presence on an entity is read.
 */
using Entitas;

[GameAttribute]
public class ChargingSkillComponent : IComponent {}
