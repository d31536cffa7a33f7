/*
 * Game component holding one AIBattleType value for an AI entity.
 */
using Entitas;

[Game]
public class AIBattleTypeComponent : IComponent
{
	public AIBattleType value;
}
