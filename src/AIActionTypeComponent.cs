/*
 * Game component holding one AIActionType value for an AI entity.
 */
using Entitas;

[Game]
public class AIActionTypeComponent : IComponent
{
	public AIActionType actionType;
}
