/*
 * Game component holding a single boolean value for a Game entity.
 */
using Entitas;

[Game]
public class BattleActiveSkillComponent : IComponent
{
	public bool value;
}
