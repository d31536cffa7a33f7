/*
 * Counts down each charging tank's remaining distance every frame and ends the charge when it runs
 * out. Each step subtracts speed divided by FPSCtrl.FPS. At 0.1 or below, Charging is removed and
 * the tank's ChargeEffect flag is cleared, while ChargingSystem does the moving.
 */
using Entitas;
using UnityEngine;

public class ChargingDistSystem : IExecuteSystem {
	readonly GameContext gamectx;
	IGroup<GameEntity> entity;
	float dist;
	float speed;
	public ChargingDistSystem (Contexts ctx) {
		gamectx = ctx.game;
		entity = gamectx.GetGroup (
			GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Charging, GameMatcher.Position));
	}
	public void Execute () {
		foreach (var tank in entity.GetEntities ()) {
			dist = tank.charging.dist;
			speed = tank.charging.speed;

			// transform.forward is a unit vector, so the step is speed / FPS: speed 20 at FPS 30
			// takes about 0.67 off dist per frame.
			tank.ReplaceCharging (speed, dist - tank.gameObject.gameObject.transform.forward.magnitude * tank.charging.speed * (1.0f / FPSCtrl.FPS));
			if (tank.charging.dist <= 0.1f) {
				if (tank.hasCharging)
					tank.RemoveCharging ();
				if (tank.isChargeEffect)
					tank.isChargeEffect = false;
			}
		}
	}
}
