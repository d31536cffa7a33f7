/*
 * Turns a tank's Fire into shell entities and settles its ammo count. It runs when Tank, Fire or
 * ShellType is added or replaced on a tank whose Fire flag is set and whose CurrentBagCount is
 * above zero. CreatShellEntity builds one shell at the tank's ShellTransform, copies its combat
 * stats, and picks prefab, sound, damage and blast radius by ShellType. For SanDan it also spawns
 * extra shells fanned out by angle. Execute then spends a round and, for the local player,
 * releases LockFire and counts the shot.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using Entitas;
public class CreatShellEntitySystem : ReactiveSystem<GameEntity> {
	readonly GameContext gamectx;
	readonly InputContext inputctx;
	IGroup<GameEntity> gameEntities;
	IGroup<InputEntity> xuliInputEntities;
	ShellConfigure paoDanConfig;
	MissileConfigure daoDanConfig;
	ShootGunConfigure sanDanConfig;
	AudioClip paodan;
	AudioClip paodanShell;
	AudioClip daodan;
	AudioClip sandan;
	public CreatShellEntitySystem (Contexts ctx) : base (ctx.game) {
		gamectx = ctx.game;
		inputctx = ctx.input;
		xuliInputEntities = inputctx.GetGroup (InputMatcher.AllOf (InputMatcher.InputxuliFire, InputMatcher.InputCount));
		paodan = Resources.Load<AudioClip> ("Shot");
		paodanShell = Resources.Load<AudioClip> ("ShellShot");
		daodan = Resources.Load<AudioClip> ("MissileShot");
		sandan = Resources.Load<AudioClip> ("ShotgunShot");
	}
	protected override void Execute (List<GameEntity> entities) {
		foreach (var tank in entities) {
			CreatShellEntity (tank);
			// Filter guarantees at least 1 round here, so a decrement never takes the bag below 0.
			int count = tank.currentBagCount.value;
			//贫民消弹无限功能
			if (tank.hasMoreAttackPropSkill && tank.moreAttackPropSkill.isOn) {
			} else if (tank.skillType.skill == SkillTypeEnum.xuliFire) {
				// A xuliFire tank spends a round only when it has no xuliFireShell; with
				// xuliFireShell present the bag is left as it is.
				if (!tank.hasxuliFireShell) {
					count--;
					tank.ReplaceCurrentBagCount (count);
				}
			}
			//普通开炮
			else {
				// Every other case spends exactly one round per trigger, even when SanDan puts
				// several shells in the air.
				count--;
				tank.ReplaceCurrentBagCount (count);
			}

			// Only the local player's tank, whose ID equals MyInfoData.ID, releases LockFire and
			// adds to the shot achievement. A SanDan volley counts as 1.
			if (tank.iD.ID == MyInfoData.ID) {
				if (tank.lockFire.fire) {
					tank.ReplaceLockFire (false, Vector3.zero);
				}
				MyAchievementData.AddMyShootShellCount (1);
				if (AchievementGameCtrl.instance != null) {
					AchievementGameCtrl.instance.ShowTip ("一共发射炮弹");
				}
			}
			//准备开火时因为技能打断
			if (tank.firePutDown.putdown == FirePutDownEnum.Down) {
				tank.ReplaceFirePutDown (FirePutDownEnum.Up);
			}
		}
	}

	/// <summary>
	/// Builds the main shell for one shot. Config for all three shell kinds is fetched at level 1
	/// on every call, whatever the tank's shell level. The Parse calls below throw FormatException
	/// if a config string is not a number.
	/// </summary>
	void CreatShellEntity (GameEntity tank) {
		var entity = gamectx.CreateEntity ();
		// The tank's GameObject must carry a TankCtrl; its ShellTransform supplies both spawn
		// position and facing.
		Transform shellPoint = tank.gameObject.gameObject.GetComponent<TankCtrl> ().ShellTransform;
		paoDanConfig = MyInfoData.getShellConfigure (1);
		daoDanConfig = MyInfoData.getMissileConfigure (1);
		sanDanConfig = MyInfoData.getShootGunConfigure (1);
		entity.AddPosition (shellPoint.position);
		entity.AddRotation (shellPoint.rotation);
		entity.AddID (tank.iD.ID);
		entity.AddName (tank.name.name);

		// The shell gets the tank's xuliFireShell values as they are at the moment of firing.
		if (tank.hasxuliFireShell) {
			entity.AddxuliFireShell (tank.xuliFireShell.count, tank.xuliFireShell.nowValue);
		}
		// A locked shot needs both the TankLock flag and a LockTarget. Its lock distance seeds
		// both TankLockDist, which ShellDistitySystem counts down, and TankLockArea. Without a
		// lock, the target is shootRange ahead along ShellTransform.forward: range 10 gives a
		// point 10 units out.
		if (tank.isTankLock && tank.hasLockTarget) {
			//追踪子弹
			entity.isTankLock = true;
			entity.AddTankLockDist (tank.tankLockDist.dist);
			//追踪子弹的爆炸范围/碰撞距离
			entity.AddTankLockArea (tank.tankLockDist.dist);
			//子弹的射向目标点
			entity.AddTargetPos (shellPoint.position, tank.lockTarget.now.position.position);

		} else {
			//子弹的射向目标点
			entity.AddTargetPos (shellPoint.position, shellPoint.position + shellPoint.forward * tank.shootRange.shootRange);
		}
		entity.AddCurrentSpeed (tank.shellSpeed.shellSpeed);
		// ShootRange is the copy ShellDistitySystem counts down; ShellMaxDist gets the same start
		// value and is not touched there.
		entity.AddShootRange (tank.shootRange.shootRange);
		entity.AddShellMaxDist (tank.shootRange.shootRange);
		entity.AddCrit (tank.crit.crit);
		entity.AddElastic (tank.elastic.elastic);
		entity.AddThrough (tank.through.through);
		entity.AddAttenuationCoefficient (tank.attenuationCoefficient.attenuationCoefficient);
		// Each branch sets prefab, ShellType, damage and blast radius, and AI tanks multiply
		// damage by aIConfigure.hurt. Both none and PaoDan produce a PaoDan shell, but none plays
		// a different sound and uses plain attack as damage, without config A.
		switch (tank.shellType.shelltype) {
			case ShellTypeEnum.none:
				//炮弹
				if (tank.iD.ID == MyInfoData.ID) {
					MonoSingleton<AudioController>.Instance.SoundPlay (AudioName.shot, tank.position.position, GlobalPersistanceData.Instance.SFXVolume);
				}
				// A level other than level1 or level2 adds no Prefab; the same holds for the
				// DaoDan and SanDan switches.
				switch (tank.shell_PaoDanLevel.level) {
					case PaoDanLevel.level1:
						entity.AddPrefab ("PaoDanShell");
						break;
					case PaoDanLevel.level2:
						entity.AddPrefab ("PaoDanShell_2");
						break;
				}
				entity.AddShell_PaoDanLevel (tank.shell_PaoDanLevel.level);
				// The entity is new, so AddShellType is the path taken; Entitas throws when adding
				// a component that is already present.
				if (!entity.hasShellType)
					entity.AddShellType (ShellTypeEnum.PaoDan);
				else
					entity.ReplaceShellType (ShellTypeEnum.PaoDan);

				if (tank.isAI) {
					// Example: attack 50 with aIConfigure.hurt 0.8 gives HurtValue 40, while a
					// player tank deals 50.
					entity.AddHurtValue (tank.attack.attack * tank.aIConfigure.hurt);
				} else {
					entity.AddHurtValue (tank.attack.attack);
				}
				//爆炸的范围倍数
				entity.AddAttackRange (tank.attackRange.attackRange * float.Parse (paoDanConfig.R));
				break;
			case ShellTypeEnum.DaoDan:
				//导弹
				if (tank.iD.ID == MyInfoData.ID) {
					MonoSingleton<AudioController>.Instance.SoundPlay (AudioName.missileShot, tank.position.position, GlobalPersistanceData.Instance.SFXVolume);
				}

				switch (tank.shell_DaoDanLevel.level) {
					case DaoDanLevel.level1:
						entity.AddPrefab ("DaoDanShell");
						break;
					case DaoDanLevel.level2:
						entity.AddPrefab ("DaoDanShell_2");
						break;
				}
				entity.AddShell_DaoDanLevel (tank.shell_DaoDanLevel.level);
				if (!entity.hasShellType)
					entity.AddShellType (ShellTypeEnum.DaoDan);
				else
					entity.ReplaceShellType (ShellTypeEnum.DaoDan);

				// DaoDan carries two damage values and two radii: config A gives HurtValue and B
				// gives DaoDanAttack, and lR and sR scale the two radii. With attack 50, A 1.2 and
				// B 0.5, HurtValue is 60 and DaoDanAttack 25. ShellDistitySystem passes
				// DaoDanAttack and the lR radius on to the hit.
				if (tank.isAI) {
					entity.AddDaoDanAttack (tank.attack.attack * float.Parse (daoDanConfig.B) * tank.aIConfigure.hurt);
					entity.AddHurtValue (tank.attack.attack * float.Parse (daoDanConfig.A) * tank.aIConfigure.hurt);
				} else {
					entity.AddDaoDanAttack (tank.attack.attack * float.Parse (daoDanConfig.B));
					entity.AddHurtValue (tank.attack.attack * float.Parse (daoDanConfig.A));
				}

				//爆炸的范围倍数
				entity.AddDaoDan_AttackRangeComponet (tank.attackRange.attackRange * float.Parse (daoDanConfig.lR));
				entity.AddAttackRange (tank.attackRange.attackRange * float.Parse (daoDanConfig.sR));
				break;
			case ShellTypeEnum.PaoDan:
				//消弹
				if (tank.iD.ID == MyInfoData.ID) {
					MonoSingleton<AudioController>.Instance.SoundPlay (AudioName.shellShot, tank.position.position, GlobalPersistanceData.Instance.SFXVolume);
				}

				switch (tank.shell_PaoDanLevel.level) {
					case PaoDanLevel.level1:
						entity.AddPrefab ("PaoDanShell");
						break;
					case PaoDanLevel.level2:
						entity.AddPrefab ("PaoDanShell_2");
						break;
				}
				entity.AddShell_PaoDanLevel (tank.shell_PaoDanLevel.level);
				if (!entity.hasShellType)
					entity.AddShellType (ShellTypeEnum.PaoDan);
				else
					entity.ReplaceShellType (ShellTypeEnum.PaoDan);
				if (tank.isAI) {
					entity.AddHurtValue (tank.attack.attack * float.Parse (paoDanConfig.A) * tank.aIConfigure.hurt);
				} else {
					entity.AddHurtValue (tank.attack.attack * float.Parse (paoDanConfig.A));
				}

				//爆炸的范围倍数
				entity.AddAttackRange (tank.attackRange.attackRange * float.Parse (paoDanConfig.R));
				break;
			case ShellTypeEnum.SanDan:
				//散弹
				if (tank.iD.ID == MyInfoData.ID) {
					// For the local player's SanDan, the AudioController sound plays and, unless
					// muted, a MasterAudio 3D one-shot also plays at the tank.
					MonoSingleton<AudioController>.Instance.SoundPlay (AudioName.shotgunShot, tank.position.position, GlobalPersistanceData.Instance.SFXVolume);
					if (!AudioController.isMute) {
						MasterAudio.PlaySound3DAtVector3AndForget ("ShotgunShot", tank.position.position, GlobalPersistanceData.Instance.SFXVolume);
					}
				}
				switch (tank.shell_SanDanLevel.level) {
					case SanDanLevel.level1:
						entity.AddPrefab ("SanDanShell");
						break;
					case SanDanLevel.level2:
						entity.AddPrefab ("SanDanShell_2");
						break;
				}
				entity.AddShell_SanDanLevel (tank.shell_SanDanLevel.level);
				if (!entity.hasShellType)
					entity.AddShellType (ShellTypeEnum.SanDan);
				else
					entity.ReplaceShellType (ShellTypeEnum.SanDan);
				if (tank.isAI) {
					entity.AddHurtValue (tank.attack.attack * float.Parse (sanDanConfig.A) * tank.aIConfigure.hurt);
				} else {
					entity.AddHurtValue (tank.attack.attack * float.Parse (sanDanConfig.A));
				}

				//爆炸的范围倍数
				entity.AddAttackRange (tank.attackRange.attackRange * float.Parse (sanDanConfig.R));
				//创建多个炮弹
				for (int i = 0; i < int.Parse (sanDanConfig.count) - 1; i++) {
					// The loop adds config count minus one shells, so count 5 makes a volley of
					// five with the main shell. Each extra copies the main shell's stats but gets
					// its own Rotation.
					GameEntity sanDanEntity = gamectx.CreateEntity ();
					Transform sanDanPoint = tank.gameObject.gameObject.GetComponent<TankCtrl> ().ShellTransform;
					if (tank.hasxuliFireShell) {
						sanDanEntity.AddxuliFireShell (tank.xuliFireShell.count, tank.xuliFireShell.nowValue);
					}
					if (tank.isTankLock && tank.hasLockTarget) {
						//追踪子弹
						sanDanEntity.isTankLock = true;
						sanDanEntity.AddTankLockDist (tank.tankLockDist.dist);
						//追踪子弹的爆炸范围/碰撞距离
						sanDanEntity.AddTankLockArea (tank.tankLockDist.dist);
						//子弹的射向目标点
						sanDanEntity.AddTargetPos (shellPoint.position, tank.lockTarget.now.position.position);

					} else {
						//子弹的射向目标点
						sanDanEntity.AddTargetPos (shellPoint.position, shellPoint.position + shellPoint.forward * tank.shootRange.shootRange);
					}
					sanDanEntity.AddID (tank.iD.ID);
					sanDanEntity.AddName (tank.name.name);
					sanDanEntity.AddPosition (sanDanPoint.position);
					Vector3 tankAngle;
					Vector3 angle;
					tankAngle = sanDanPoint.rotation.eulerAngles;
					// Fan pattern, in groups of four that step 8 degrees per ring. i=0 takes y -8,
					// i=1 y +8, i=2 x -8 and i=3 x +8, then i=4..7 repeat at 16 degrees. So count
					// 5 gives the main shell plus one shell 8 degrees off on each side of both
					// axes.
					if ((i + 1) % 4 == 0) {
						angle = new Vector3 (tankAngle.x + 8 * ((i + 1) / 4), tankAngle.y, tankAngle.z);
					} else if ((i + 1) % 4 >= 3) {
						angle = new Vector3 (tankAngle.x - 8 * ((i + 2) / 4), tankAngle.y, tankAngle.z);
					} else if ((i + 1) % 2 == 0) {
						angle = new Vector3 (tankAngle.x, tankAngle.y + 8 * ((i - 1) / 4 + 1), tankAngle.z);
					} else {
						angle = new Vector3 (tankAngle.x, tankAngle.y - 8 * (i / 4 + 1), tankAngle.z);
					}
					sanDanEntity.AddRotation (Quaternion.Euler (angle));
					sanDanEntity.AddCurrentSpeed (tank.shellSpeed.shellSpeed);
					sanDanEntity.AddShootRange (tank.shootRange.shootRange);
					sanDanEntity.AddShellMaxDist (tank.shootRange.shootRange);
					sanDanEntity.AddCrit (tank.crit.crit);
					sanDanEntity.AddElastic (tank.elastic.elastic);
					sanDanEntity.AddThrough (tank.through.through);
					//爆炸的范围倍数
					sanDanEntity.AddAttackRange (tank.attackRange.attackRange * float.Parse (sanDanConfig.R));
					if (tank.isAI) {
						sanDanEntity.AddHurtValue (tank.attack.attack * float.Parse (sanDanConfig.A) * tank.aIConfigure.hurt);
					} else {
						sanDanEntity.AddHurtValue (tank.attack.attack * float.Parse (sanDanConfig.A));
					}
					sanDanEntity.AddAttenuationCoefficient (tank.attenuationCoefficient.attenuationCoefficient);
					switch (tank.shell_SanDanLevel.level) {
						case SanDanLevel.level1:
							sanDanEntity.AddPrefab ("SanDanShell");
							break;
						case SanDanLevel.level2:
							sanDanEntity.AddPrefab ("SanDanShell_2");
							break;
					}
					sanDanEntity.AddShell_SanDanLevel (tank.shell_SanDanLevel.level);
					if (!sanDanEntity.hasShellType)
						sanDanEntity.AddShellType (ShellTypeEnum.SanDan);
					else
						sanDanEntity.ReplaceShellType (ShellTypeEnum.SanDan);
					sanDanEntity.isShell = true;
					sanDanEntity.isPoolManager = true;
					// Only the first two extra shells get IsPlayEffect; the main shell is not
					// flagged here.
					if (i < 2)
						sanDanEntity.isIsPlayEffect = true;
				}
				break;
		}
		// Shell and PoolManager go on last, so any group or collector matching Shell sees an
		// entity whose data is already complete.
		entity.isShell = true;
		entity.isPoolManager = true;
	}

	/// <summary>
	/// With an empty bag the trigger is ignored and no shell is made.
	/// </summary>
	protected override bool Filter (GameEntity entity) {
		return entity.isFire && entity.currentBagCount.value > 0;
	}

	protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
		// Any add or replace of these three components on an entity holding all of them runs the
		// Filter again.
		return context.CreateCollector (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Fire, GameMatcher.ShellType));
	}
}
