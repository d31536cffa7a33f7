/*
 * Game component holding a single float total time for an entity.
 */
using Entitas;

[Game]
public class BattleAllTimeComponent : IComponent
{
	public float allTime;
}
