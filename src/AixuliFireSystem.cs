/*
 * Ends an AI tank's held xuliFire skill after a random hold length. It runs when an input entity
 * gains or changes InputSkill, xuliTime, InputxuliFire and InputID together. It then scans AI
 * tanks with SkillType and SkillPutDown for one whose ID matches, whose skill is xuliFire and
 * whose key is Down. The first time, the tank gets a random threshold. Once the input's xuliTime
 * reaches that threshold, the tank's SkillPutDown is set to Up and the threshold is removed.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
public class AixuliFireSystem : ReactiveSystem<InputEntity> {
	readonly InputContext inputctx;
	readonly GameContext gamectx;
	IGroup<GameEntity> tanks;
	/// <summary>
	/// Scratch values, refilled on every matching pass; no state here outlives one Execute call.
	/// </summary>
	XuliFireConfigure xuliFireConfig;
	int time;
	public AixuliFireSystem (Contexts ctx) : base (ctx.input) {
		inputctx = ctx.input;
		gamectx = ctx.game;
		tanks = gamectx.GetGroup (GameMatcher.AllOf (GameMatcher.AI, GameMatcher.SkillType, GameMatcher.SkillPutDown));
	}
	protected override void Execute (List<InputEntity> entities) {
		foreach (var entity in entities) {
			foreach (var tank in tanks.GetEntities ()) {
				if (entity.inputID.id == tank.iD.ID && tank.skillType.skill == SkillTypeEnum.xuliFire && tank.skillPutDown.skillPutDowntype == SkillPutDownType.Down) {
					xuliFireConfig = MyInfoData.getXuliFireConfigure (entity.level.Level);
					// Random.Range on ints excludes its maximum. With FPS 30 and config time "1.5"
					// the base is 45, so the draw falls in 90..179. float.Parse throws
					// FormatException if the config string is not a number.
					time = Random.Range ((int)(FPSCtrl.FPS * float.Parse (xuliFireConfig.time)) * 2, (int)(FPSCtrl.FPS * float.Parse (xuliFireConfig.time)) * 4);
					// The threshold is stored only when the tank has none, so one hold keeps the
					// value from its first pass and later draws are discarded.
					if (!tank.hasaixuliFireRandomTime) {
						tank.AddaixuliFireRandomTime (time);
					}
					if (entity.xuliTime.time >= tank.aixuliFireRandomTime.value) {
						tank.ReplaceSkillPutDown (SkillPutDownType.Up);
						// Removing the threshold lets the next hold draw a fresh one; the break
						// stops scanning tanks for this input entity.
						tank.RemoveaixuliFireRandomTime ();
						break;
					}
				}
			}
		}
	}
	protected override bool Filter (InputEntity entity) {
		return entity.hasxuliTime;
	}
	protected override ICollector<InputEntity> GetTrigger (IContext<InputEntity> context) {
		return context.CreateCollector (InputMatcher.AllOf (InputMatcher.InputSkill, InputMatcher.xuliTime, InputMatcher.InputxuliFire, InputMatcher.InputID));
	}
}
