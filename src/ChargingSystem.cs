/*
 * Moves each charging tank forward every frame by speed divided by FPSCtrl.FPS. A tank without
 * CharacterMove has its Position written directly, but only after two raycasts, set half a unit to
 * each side, find the way clear; a hit ends the charge. A tank with CharacterMove is moved through
 * its Unity CharacterController, and Position is copied back from the controller's transform. The
 * controllers are cached by tank ID, and the cache is emptied on game over when returning to the
 * main UI or restarting.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
public class ChargingSystem : IExecuteSystem {
	readonly GameContext gamectx;
	IGroup<GameEntity> entity;
	GameObject tankCharacter;
	CharacterController characterCtrl;
	int id;
	/// <summary>
	/// Controller cache keyed by tank ID, so GetComponent runs once per tank; entries stay until
	/// GameOver clears them.
	/// </summary>
	Dictionary<int, CharacterController> characterCtrlDic;
	Vector3 nextPosition = new Vector3 ();
	Vector3 pos = new Vector3 ();
	public ChargingSystem (Contexts ctx) {
		gamectx = ctx.game;
		entity = gamectx.GetGroup (
			GameMatcher.AllOf (GameMatcher.Charging, GameMatcher.Tank));
		characterCtrlDic = new Dictionary<int, CharacterController> ();
		GameEvent.evtGameOver.AddListener (GameOver);
	}

	void GameOver (GameOverOperationType operation) {
		if (operation == GameOverOperationType.gotoMainUI || operation == GameOverOperationType.restart) {
			characterCtrlDic.Clear ();
		}
	}

	public void Execute () {
		foreach (var tank in entity.GetEntities ()) {
			if (!tank.hasCharacterMove) {
				pos = tank.position.position;
				nextPosition = pos + tank.gameObject.gameObject.transform.forward * tank.charging.speed * (1.0f / FPSCtrl.FPS);
				// Each ray is 1 unit longer than this frame's step, so a scene or tank collider
				// within that margin on either flank stops the charge. Example: speed 20 at FPS 30
				// steps 0.67, so the rays are 1.67 long.
				if (!Physics.Raycast (tank.position.position + Vector3.up * 0.3f + tank.gameObject.gameObject.transform.right * 0.5f,
					    tank.gameObject.gameObject.transform.forward, 1.0f + Vector3.Distance (nextPosition, tank.position.position),
					    LayerCtrl.instance.SceneMask | LayerCtrl.instance.TankMask) &&
					!Physics.Raycast (tank.position.position + Vector3.up * 0.3f - tank.gameObject.gameObject.transform.right * 0.5f,
						tank.gameObject.gameObject.transform.forward, 1.0f + Vector3.Distance (nextPosition, tank.position.position),
						LayerCtrl.instance.SceneMask | LayerCtrl.instance.TankMask)) {
					tank.ReplacePosition (pos + tank.gameObject.gameObject.transform.forward * tank.charging.speed * (1.0f / FPSCtrl.FPS));
				} else {
					// Removing Charging drops the tank from the group, so the charge stops on the
					// first blocked frame.
					tank.RemoveCharging ();
					if (tank.isChargeEffect) {
						tank.isChargeEffect = false;
					}
				}
			} else {
				// A mover without a CharacterController is never cached, and this branch then
				// leaves the tank in place.
				if (!characterCtrlDic.ContainsKey (tank.iD.ID)) {
					characterCtrl = tank.characterMove.value.gameObject.gameObject.GetComponent<CharacterController> ();
					if (characterCtrl != null) {
						characterCtrlDic.Add (tank.iD.ID, characterCtrl);
					}
				}
				if (characterCtrlDic.ContainsKey (tank.iD.ID)) {
					characterCtrlDic[tank.iD.ID].Move ((tank.gameObject.gameObject.transform.forward*tank.charging.speed)/(float)FPSCtrl.FPS);
					// Y is pinned to 0 so Position stays on the ground plane whatever height the
					// controller ends at.
					tank.ReplacePosition (new Vector3 (characterCtrlDic[tank.iD.ID].transform.position.x, 0.0f, characterCtrlDic[tank.iD.ID].transform.position.z));
				}
			}
		}
	}
}
