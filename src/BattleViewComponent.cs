/*
 * Game component with one float that the view airdrop copies into camera entities.
 */
using Entitas;
using UnityEngine;

[Game]
public class BattleViewComponent : IComponent
{
	public float view;
}
