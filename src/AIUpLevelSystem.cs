/*
 * Reacts to Level changes on AI entities by queuing random skill upgrades as input entities. The
 * collector fires on any Level add or replace, and Filter keeps only AI entities. A set noHealth
 * flag makes the entity queue one upgrade per level instead of one, and the flag is then cleared.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class AIUpLevelSystem : ReactiveSystem<GameEntity>
{
	bool isNoHealth;
	List<string> skillList;
	public AIUpLevelSystem(Contexts ctx) : base(ctx.game)
	{
		skillList = new List<string>();
	}

	protected override void Execute(List<GameEntity> entities)
	{
		foreach (var e in entities)
		{
			if (e.isAI)
			{
				// The flag is read before it is cleared, so only the first level change after it
				// was set gets the catch-up upgrades.
				UpSkillLevel(e.iD.ID, e.level.Level,
				             isNoHealth = e.hasNoHealth && e.noHealth.noHealth);
				if (e.hasNoHealth && e.noHealth.noHealth)
				{
					e.ReplaceNoHealth(false);
				}
			}
		}
	}

	protected override bool Filter(GameEntity entity)
	{
		return entity.isAI;
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
	{
		return context.CreateCollector(GameMatcher.Level);
	}


	//随机升级技能
	void UpSkillLevel(int id, int level, bool noHealth)
	{
		if (!noHealth)
		{
			skillList.Clear();
			skillList = MyInfoData.getRandomSkill(level);
			// E.g. a roll of 7421 with 3 skills gives index 7421 % 3 = 1. Enum.Parse throws if the
			// name is not a SkillType member.
			int index = Random.Range(0, 10000) % skillList.Count;
			SkillType skillTypeResult = (SkillType) System.Enum.Parse(
				typeof(SkillType), skillList[index]);
			//创建技能升级input
			InputEntity upSkillEntity = Contexts.sharedInstance.input.CreateEntity();
			upSkillEntity.isUpSkill = true;
			upSkillEntity.AddSkill(level, id, skillTypeResult);
		}
		else
		{
			// Level 3 queues three upgrades, each tagged with level 3.
			for (int i = 1; i <= level; i++)
			{
				skillList.Clear();
				skillList = MyInfoData.getRandomSkill(level);
				int index = Random.Range(0, 10000) % skillList.Count;
				SkillType skillTypeResult = (SkillType) System.Enum.Parse(
					typeof(SkillType), skillList[index]);
				//创建技能升级input
				InputEntity upSkillEntity = Contexts.sharedInstance.input.CreateEntity();
				upSkillEntity.isUpSkill = true;
				upSkillEntity.AddSkill(level, id, skillTypeResult);
			}
		}
	}
}
