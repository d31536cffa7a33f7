/*
 * Game component holding one BattlePropType value for an entity.
 */
using Entitas;

[Game]
public class BattlePropTypeComponent : IComponent
{
	public BattlePropType value;
}
