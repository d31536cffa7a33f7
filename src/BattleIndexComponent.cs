using Entitas;
using UnityEngine;

/// <summary>
/// Holds a battle index.
/// </summary>
[Game]
public class BattleIndexComponent : IComponent
{
	public int index;
}
