/*
 * Charge move state: a speed and the distance still to cover, both used each frame by the charging
 * systems.
 */
using Entitas;
using UnityEngine;

[GameAttribute]
public class ChargingComponent : IComponent {
	public float speed;
	public float dist;
}
