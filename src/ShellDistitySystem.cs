/*
 * Counts down each flying shell's remaining distance every frame. When the distance runs out, it
 * spawns a Hit entity at the shell's spot and flags the shell Destroy. Each step is currentSpeed
 * divided by FPSCtrl.FPS. CreatHit copies owner, damage, blast radius and ShellType to the hit,
 * plus the DaoDan extra damage and radius.
 */
using Entitas;
using UnityEngine;

public class ShellDistitySystem : IExecuteSystem {
	readonly GameContext gamectx;
	IGroup<GameEntity> group;
	float dist;
	float shootRangeDis;
	float _dist;
	public ShellDistitySystem (Contexts ctx) {
		gamectx = ctx.game;
		group = gamectx.GetGroup (
			GameMatcher.AllOf (GameMatcher.CurrentSpeed, GameMatcher.GameObject, GameMatcher.Shell, GameMatcher.ShootRange));

	}
	public void Execute () {
		foreach (var entity in group.GetEntities ()) {
			// A locked shell whose lock distance fits within ShootRange spends TankLockDist and
			// bursts at the target. Otherwise it spends ShootRange, which only shrinks, so it
			// stays in that branch until the range is gone.
			if (entity.isTankLock) {
				dist = entity.tankLockDist.dist;
				shootRangeDis = entity.shootRange.shootRange;
				if (dist <= shootRangeDis) {
					entity.ReplaceTankLockDist (dist - entity.gameObject.gameObject.transform.forward.magnitude * entity.currentSpeed.currentSpeed * (1.0f / FPSCtrl.FPS));
					if (entity.tankLockDist.dist <= 0.0f) {
						CreatHit (entity);
						entity.isDestroy = true;
					}
				} else {
					entity.ReplaceShootRange (shootRangeDis - entity.gameObject.gameObject.transform.forward.magnitude * entity.currentSpeed.currentSpeed * (1.0f / FPSCtrl.FPS));
					if (entity.shootRange.shootRange <= 0.0f) {
						CreatHit (entity);
						entity.isDestroy = true;
					}
				}
			}
			//直射子弹
			else {
				_dist = entity.shootRange.shootRange;
				// Example: speed 30 at FPS 30 takes 1 off per frame, so range 10 bursts after 10
				// frames.
				entity.ReplaceShootRange (_dist - entity.gameObject.gameObject.transform.forward.magnitude * entity.currentSpeed.currentSpeed * (1.0f / FPSCtrl.FPS));
				if (entity.shootRange.shootRange <= 0.0f) {
					CreatHit (entity);
					entity.isDestroy = true;
				}
			}
		}
	}

	/// <summary>
	/// Needs the shell to carry ID, Name, Position, AttackRange, HurtValue and ShellType, plus the
	/// two DaoDan components when its type is DaoDan.
	/// </summary>
	public void CreatHit (GameEntity entity) {
		//创建一个炮弹击中的爆炸效果
		var entitys = gamectx.CreateEntity ();
		entitys.AddID (entity.iD.ID);
		entitys.AddName (entity.name.name);
		Vector3 vect = entity.position.position;
		// The hit sits at height 0.1 whatever the shell's own height.
		vect.y = 0.1f;
		entitys.AddPosition (vect);
		entitys.AddAttackRange (entity.attackRange.attackRange);
		entitys.AddHurtValue (entity.hurtValue.hurtValue);
		// The hit entity is new, so AddShellType always runs.
		if (!entitys.hasShellType)
			entitys.AddShellType (entity.shellType.shelltype);
		switch (entity.shellType.shelltype) {
			case ShellTypeEnum.none:
				break;
			case ShellTypeEnum.DaoDan:
				entitys.AddDaoDanAttack (entity.daoDanAttack.value);
				entitys.AddDaoDan_AttackRangeComponet (entity.daoDan_AttackRangeComponet.value);
				break;
			case ShellTypeEnum.PaoDan:
				break;
			case ShellTypeEnum.SanDan:
				break;
		}
		entitys.isHit = true;
	}
}
