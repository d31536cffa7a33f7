/*
 * Component holding a single Unity Transform reference, stored in targetT.
 */
using Entitas;
using UnityEngine;

public class AITargetComponent : IComponent
{
	public Transform targetT;
}
