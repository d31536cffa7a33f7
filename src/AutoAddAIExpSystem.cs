/*
 * Gives AI tanks their AutoAddExp amount each time more than one second has built up, raising them
 * a level on overflow up to level 30. Nothing runs during guidance. Each level-up replaces Level,
 * which AIUpLevelSystem reacts to.
 */
using Entitas;
using UnityEngine;

//给AI增加经验，类似怪物
//一旦冲到当前等级之上，就会升级

public class AutoAddAIExpSystem : IInitializeSystem, IExecuteSystem
{
	float timmer;
	//秒
	float addExp = 15;
	float addTTimer = 1;
	IGroup<GameEntity> tankAIGroup;
	IGroup<GameEntity> tankGroup;
	Contexts ctx;
	float exp;
	GameEntity gameEntity;

	public AutoAddAIExpSystem(Contexts _ctx)
	{
		ctx = _ctx;
	}

	public void Initialize()
	{
		timmer = 0;
		tankAIGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.AI, GameMatcher.Tank));
		tankGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));
	}

	public void Execute()
	{
		if (GlobalPersistanceData.isGuidance) return;
		timmer += Time.deltaTime;
		if (timmer > addTTimer)
		{
			foreach (var g in tankGroup.GetEntities())
			{
				if (g.iD.ID == MyInfoData.ID)
				{
					if (g.hasNoHealth && g.noHealth.noHealth) //复活
					{
						// Returns before the timer is reset, so while the local player is down the
						// check repeats every frame and no AI gains experience.
						return;
					}
				}
			}

			for (int i = 0; i < tankAIGroup.GetEntities().Length; i++)
			{
				gameEntity = tankAIGroup.GetEntities()[i];
				exp = gameEntity.currentExp.value + gameEntity.autoAddExp.autoAddExp;

				// E.g. 90 current plus 15 against a 100 threshold gives 105: level rises and 5
				// carries over. At level 30 the whole sum is kept.
				if (exp > gameEntity.exp.Exp) //溢出了
				{
					if (gameEntity.level.Level < 30)
					{
						gameEntity.ReplaceLevel(gameEntity.level.Level + 1);
						gameEntity.ReplaceCurrentExp((int) (exp - gameEntity.exp.Exp));
					}
					else
					{
						gameEntity.ReplaceCurrentExp((int) exp);
					}
				}
				else
				{
					gameEntity.ReplaceCurrentExp((int) exp);
				}
			}

			timmer = 0;
		}
	}
}
