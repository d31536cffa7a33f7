/*
 * Game component holding one AIStatusInBattle value for an AI entity.
 */
using Entitas;

[Game]
public class AIStatusInBattleComponent : IComponent
{
	public AIStatusInBattle value;
}
