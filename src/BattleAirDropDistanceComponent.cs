/*
 * Game component holding a single float distance for a Game entity.
 */
using Entitas;

[Game]
public class BattleAirDropDistanceComponent : IComponent
{
	public float distance;
}
