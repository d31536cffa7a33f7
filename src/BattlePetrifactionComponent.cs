/*
 * Game component holding an integer hold-on time for an entity.
 */
using Entitas;

[Game]
public class BattlePetrifactionComponent : IComponent
{
	public int holdOnTime;
}
