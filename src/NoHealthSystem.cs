/*
 * Declares the NoHealth component and handles AI tanks whose NoHealth becomes true. AI tanks
 * respawn only in modes other than MidLevel and outside the third mode, and in guidance mode they
 * are destroyed. In every other case the AI is destroyed. A respawn computes a reduced level and
 * experience from the old ones, then resets stats to level-0 config values times skin multipliers.
 * It also grants invincibility, clears skill and fire state, moves the tank to a random spot and
 * rolls a random AI difficulty. The reduced level, experience and health from the config are
 * applied last.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

[Game]
public class NoHealthComponent : IComponent {
    public bool noHealth;
}
public class NoHealthSystem : ReactiveSystem<GameEntity>{

    public NoHealthSystem(Contexts ctx) : base(ctx.game)
    {

    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            // Non-AI tanks, such as the player, are collected but left untouched here.
            if (entity.isAI)
            {
                //只有非残血模式，AI无限重生 
                if(GlobalPersistanceData.CurrentGameMode != GlobalPersistanceData.GameMode.MidLevel && !MainMenuUICtrl.isThirdModle)
                {
                    //新手模式下 AI不会重生
                    if (!GlobalPersistanceData.isGuidance)
                    {
                        rebuildAI(entity);
                    }
                    else
                    {
                        entity.isDestroy = true;
                    }
                    
                }else
                {//ai死亡就删除
                    entity.isDestroy = true;
                }
            }
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        // A NoHealth replaced with false is ignored, so only deaths lead to a respawn or destroy.
        return entity.hasNoHealth && entity.noHealth.noHealth;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth));
    }

    void rebuildAI(GameEntity tank)
    {
        MyLog.DebugLog("重置AI", MyLog.LogColor.blue);
        int resultLevel;
        int resultExp;
        // This must run before the stat reset below, because it reads the tank's old level and
        // current experience.
        getLevelExp(tank.level.Level, tank.currentExp.value, out resultLevel, out resultExp);

        // Base stats come from level 0. When that data is null, the stat block is skipped but the
        // rest of the respawn still runs.
        LogicData levelData = MyInfoData.getLevelData(0);
        TankSkinConfigure skinConfigure = MyInfoData.getTankSkinConfigure(tank.tankSkinID.tankSkinID);
        if (levelData != null)
        {
            // Level 1 is only temporary; it is overwritten with resultLevel at the end.
            tank.ReplaceLevel(1);
            tank.ReplaceExp(int.Parse(levelData.Exp));
            tank.ReplaceHealth(float.Parse(levelData.Health) * float.Parse(skinConfigure.Health));
            tank.ReplaceAttack(float.Parse(levelData.Attack) *  float.Parse(skinConfigure.Attack));
            tank.ReplaceExtraSpeed(0, float.Parse(levelData.MoveSpeed) *float.Parse( skinConfigure.MoveSpeed),1);
            tank.ReplaceMoreAttackSpeed(float.Parse(levelData.AttackSpeed) * float.Parse(skinConfigure.AttackSpeed) , 0);
            tank.ReplaceShootRange(float.Parse(levelData.ShootRange) * float.Parse(skinConfigure.ShootRange));
            tank.ReplaceShellSpeed(float.Parse(levelData.ShellSpeed) * float.Parse(skinConfigure.ShellSpeed));
            // Bag capacity adds the level and skin values, while the other stats multiply them.
            // Example: level 3 plus skin 1 gives capacity 4, and the current count is refilled to
            // 3.
            tank.ReplaceBagCount(int.Parse(levelData.BagCount) + int.Parse(skinConfigure.BagCount));
            tank.ReplaceCurrentBagCount(int.Parse(levelData.BagCount));
            tank.ReplaceCrit(float.Parse(levelData.Crit) * float.Parse(skinConfigure.Crit));
            tank.ReplaceAttenuationCoefficient(float.Parse(levelData.AttenuationCoefficient) * float.Parse(skinConfigure.AttenuationCoefficient));
            tank.ReplaceAttackRange(float.Parse(levelData.AttackRange) * float.Parse(skinConfigure.AttackRange));
            tank.ReplaceThrough(bool.Parse(levelData.Through));
            tank.ReplaceElastic(bool.Parse(levelData.Elastic));
        }
        if (tank.iD.ID == MyInfoData.ID)
        {
            // The configured invincibility time is multiplied by FPSCtrl.FPS. Other IDs get a
            // fixed 60.
            tank.ReplaceInvincibleTime(float.Parse(MyInfoData.getInvincibleConfigure().time)* FPSCtrl.FPS);
        }
        else
        {
            tank.ReplaceInvincibleTime(60);
        }
        tank.isInvincible = true;
        tank.ReplaceShellType(ShellTypeEnum.PaoDan);
        tank.ReplaceBagCountCD(float.Parse(MyInfoData.getReLoadConfigure(1).time));
        tank.ReplaceScale(Vector3.one);
        tank.ReplaceTankLockTimer(float.Parse(MyInfoData.getLockCDConfigure(1).lockCD));
        tank.ReplaceSkillType(SkillTypeEnum.none);
        tank.ReplaceSkillPutDown(SkillPutDownType.None);
        tank.ReplaceFirePutDown(FirePutDownEnum.none);
        tank.ReplaceTankCanFire(true);


        //replace position randomly
        Vector3 position = RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength,2.5f, 5);
        // The GameObject, the AI target transform and the Position component are all moved to the
        // same point so they agree after the respawn.
        tank.characterMove.value.gameObject.gameObject.transform.position = position;
        tank.aITarget.targetT.position = position;
        tank.ReplacePosition(position);


        string aiLevel = string.Empty;
        // The difficulty list is split on '|', and Random.Range with an exclusive upper bound
        // picks any entry. An empty config string gives one empty entry.
        string[] aiLevels = TankInitCtrl.aIInitConfigure.aiUpdateConfig.Split(new char[] { '|' });

        int index = UnityEngine.Random.Range(0, aiLevels.Length);
        aiLevel = aiLevels[index];
        // Every time-based value is multiplied by FPSCtrl.FPS. The lock, escape and follow delays
        // are each passed twice and followed by -1.
        tank.ReplaceAIConfigure(tank.aIConfigure.tick, 1,
            aiLevel.ToString(),
            float.Parse(MyInfoData.getAIAreaConfigure(aiLevel).Radius),
            0,
            float.Parse(MyInfoData.getAIFollowAttackConfigure(aiLevel).time)* FPSCtrl.FPS,
            float.Parse(MyInfoData.getAIFindBlood(aiLevel).health),
            float.Parse(MyInfoData.getAIEscapeConfigure(aiLevel).distance),
            bool.Parse(MyInfoData.getAIInfoConfigure(aiLevel).findExp),
            bool.Parse(MyInfoData.getAIInfoConfigure(aiLevel).useSkill),
            //锁定目标延时
            float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dLockTime) * FPSCtrl.FPS,
            float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dLockTime) * FPSCtrl.FPS,
            -1,
            //逃跑目标延时
            float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dEscapeTime) * FPSCtrl.FPS,
            float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dEscapeTime) * FPSCtrl.FPS,
            -1,
            //追击目标延时
            float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dFollowTime) * FPSCtrl.FPS,
            float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dFollowTime) * FPSCtrl.FPS,
            -1,
            float.Parse(MyInfoData.getAIHurtConfigure(aiLevel).value),
            float.Parse(MyInfoData.getAIBattleConfigure(aiLevel).Y),
            float.Parse(MyInfoData.getAIBattleConfigure(aiLevel).X));
        // Applied last so the reduced level and experience from getLevelExp replace the level 1
        // set above. Stats stay at the base values.
        tank.ReplaceLevel(resultLevel);
        tank.ReplaceCurrentExp(resultExp);
        // Current health is refilled from the level-0 Health config value, read again here.
        tank.ReplaceCurrentHealth(int.Parse(MyInfoData.getLevelData(0).Health));

    }
    /// <summary>
    /// 获取目前经验值积攒级别剩余经验
    /// </summary>
    void getLevelExp(int level, int exp, out int _level, out int _exp)
    {
        // Adds up all experience earned so far, keeps 75 % of it (truncated) and redistributes it
        // greedily over the same per-level thresholds. Each threshold starts at 100 and grows by
        // that level's Exp. Example: level 3, Exp(1)=50, Exp(2)=50, current 40. The thresholds are
        // 150 and 200, so the total is 390 and 75 % is 292. Spending 150 gives level 2 with 142
        // left, which is below 200. The result is level 2 with 142 experience.
        _level = 1;
        _exp = 0;
        int abc = 100;
        // Runs level − 1 times, so a tank at level 1 or below keeps only 75 % of its current
        // experience.
        for (int i = 1; i < level; i++)
        {
            LogicData levelData = MyInfoData.getLevelData(i);
            abc += int.Parse(levelData.Exp);
            _exp = _exp + abc;
        }
        _exp = _exp + exp;
        _exp = (int)(_exp * 0.75f);
        abc = 100;
        // This loop has the same bound, so the result level can never exceed the old level.
        for (int j = 1; j < level; j++)
        {
            LogicData levelData = MyInfoData.getLevelData(j);
            abc += int.Parse(levelData.Exp);
            if (_exp >= abc)
            {
                _level = _level + 1;
                _exp = _exp - abc;
            }
            else
            {
                break;
            }

        }
    }
}
