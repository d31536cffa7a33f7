/*
 * Bounces a shell off scene geometry when it is flagged HitElastic. A ray from the shell along its
 * forward finds the surface ahead. The shell turns to the reflected direction, flattened onto the
 * XZ plane, and the flag is cleared.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
public class ShellElasticSystem : ReactiveSystem<GameEntity> {
	readonly GameContext gamectx;
	RaycastHit hit;
	Ray ray;
	Vector3 incomingVec;
	Vector3 reflectVec;
	Vector3 reflectVecReal;
	public ShellElasticSystem (Contexts ctx) : base (ctx.game) {
		gamectx = ctx.game;
	}
	protected override void Execute (List<GameEntity> entities) {
		foreach (var entity in entities) {
			ray = new Ray (entity.position.position, entity.gameObject.gameObject.transform.forward);
			// Only the scene layers are hit; the ray length is unlimited.
			if (Physics.Raycast (ray, out hit, Mathf.Infinity, LayerCtrl.instance.SceneMask)) {
				//入射向量
				incomingVec = hit.point - entity.position.position;
				//反射向量
				reflectVec = Vector3.Reflect (incomingVec, hit.normal);
				//贴墙角度修正
				reflectVecReal = new Vector3 (reflectVec.x, 0.0f, reflectVec.z);
				// Example: moving +X into a wall with normal -X reflects to -X, so the shell turns
				// back. Zeroing y keeps it flying level.
				entity.ReplaceRotation (Quaternion.LookRotation (reflectVecReal.normalized));
				// The flag is cleared only when a surface was found; a miss leaves HitElastic set
				// and the rotation unchanged.
				entity.isHitElastic = false;
			}
		}
	}

	protected override bool Filter (GameEntity entity) {
		return entity.isHitElastic;
	}

	protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
		return context.CreateCollector (GameMatcher.AllOf (GameMatcher.Shell, GameMatcher.Position, GameMatcher.Elastic, GameMatcher.HitElastic));
	}
}
