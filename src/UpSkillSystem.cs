/*
 * Handles tank growth and temporary invincibility. InvincibleTimeCoolDownSystem ticks
 * InvincibleTime down on tanks each frame and clears the Invincible flag when it expires.
 * UpLevelSystem reacts to a tank's Level being added or replaced. It recomputes scale, level speed
 * and cumulative exp from configuration, then queues a full-health entry. UpSkillSystem reacts to
 * UpSkill input entities, applies the SkillType to the tank whose ID matches, plays a pooled
 * effect and flags the input for destruction.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

[Input]
public class UpSkillComponent : IComponent
{

}

/// <summary>
/// id is matched against tank iD.ID, level picks the level configuration row, and skillType picks
/// the stat to change.
/// </summary>
[Input]
public class SkillComponent:IComponent
{
    public int level;
    public int id;
    public SkillType skillType;
}

/// <summary>
/// 无敌时间组件
/// </summary>
public class InvincibleComponent : IComponent
{

}

/// <summary>
/// 无敌时间组件
/// </summary>
public class InvincibleTimeComponent : IComponent
{
    public float tick;
}

public class InvincibleTimeCoolDownSystem : IExecuteSystem, IInitializeSystem
{
    private Contexts ctx;
    IGroup<GameEntity> tankEntity;

    public InvincibleTimeCoolDownSystem(Contexts ctx)
    {
        this.ctx = ctx;
    }
    

    public void Initialize()
    {
        // Entitas groups track membership changes, so tanks given InvincibleTime later are still
        // visited.
        tankEntity = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.InvincibleTime));
    }

    public void Execute()
    {
        foreach (var tank in tankEntity.GetEntities())
        {
            // The countdown ends at 10, not 0: a tick of 13 becomes 12, 11, 10, and the next frame
            // clears the flag. The -= changes the field before Replace receives it.
            if (tank.invincibleTime.tick > 10)
            {
                tank.ReplaceInvincibleTime(tank.invincibleTime.tick -= 1);
            }
            else
            {
                // The tank keeps InvincibleTime at 0 and stays in the group, so this branch
                // repeats each frame. Anything that sets Invincible again must also raise tick
                // above 10.
                tank.isInvincible = false;
                tank.ReplaceInvincibleTime(0);
            }
        }
    }
}

public class UpLevelSystem : ReactiveSystem<GameEntity>
{

    private readonly GameContext gamectx;
    private float speed;
    private Vector3 scale = Vector3.one;

    public UpLevelSystem(Contexts ctx) : base(ctx.game)
    {
        this.gamectx = ctx.game;
    }



    void UpdateTankScale(GameEntity tank)
    {
        // Scale is Vector3.one plus level times config a, e.g. a "0.1" at level 3 gives (1.3, 1.3,
        // 1.3).
        tank.ReplaceScale(getLevelScale(tank.level.Level));
    }
    //速度随着等级的改变而变
    void UpdateTankMoveSpeed(GameEntity tank)
    {
        //extraSpeed
        tank.ReplaceExtraSpeed(tank.extraSpeed.extraSpeed, (float.Parse(MyInfoData.getSpeedConfigure().a)) - float.Parse(MyInfoData.getSpeedConfigure().b) * tank.level.Level, tank.extraSpeed.percent);
    }
    void UpExp(GameEntity tank)
    {
        tank.ReplaceExp(getLevelExp(tank.level.Level));
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var tank in entities)
        {
            UpdateTankScale(tank);
            // The levelSpeed slot becomes a minus b times level, e.g. 10 - 0.5 × 4 = 8. The
            // extraSpeed and percent slots pass through, so UpSkillSystem's MoveSpeed bonus
            // survives.
            UpdateTankMoveSpeed(tank);
            UpExp(tank);
            upHealth(tank);
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasLevel;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        // Any Replace of Level, even to the same value, reruns all four updates.
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level));
    }
    /// <summary>
    /// Appends to the tank's existing UpdateHealth list when there is one, so earlier entries stay.
    /// Replace then signals the change. The entry carries the current Health as upLeveltoFull.
    /// </summary>
    void upHealth(GameEntity game)
    {
        List<UpdateHealthObject> updateHealthObjectList = null;
        if (game.hasUpdateHealth)
        {
            if (game.updateHealth.updateHealthList != null)
            {
                updateHealthObjectList = game.updateHealth.updateHealthList;
            }
            else
            {
                updateHealthObjectList = new List<UpdateHealthObject>();
            }
        }
        else
        {
            updateHealthObjectList = new List<UpdateHealthObject>();
        }
        UpdateHealthObject updatehealth = new UpdateHealthObject();
        updatehealth.attackID = 0;
        updatehealth.updateType = UpdateHealthType.upLeveltoFull;
        updatehealth.health = game.health.Health;
        updateHealthObjectList.Add(updatehealth);
        game.ReplaceUpdateHealth(updateHealthObjectList);
    }
    private int getLevelExp(int level)
    {
        // Sums Exp over levels 0 to level, skipping missing higher rows; row 0 must exist. For
        // example, 100, 150 and 200 give 450 at level 2.
        int exp = int.Parse(MyInfoData.getLevelData(0).Exp);
        for (int i = 1; i <= level; i++)
        {
            if (MyInfoData.getLevelData(i) != null)
            {
                exp += int.Parse(MyInfoData.getLevelData(i).Exp);
            }
        }
        return exp;
    }
    private int getUpLevelExp(int level)
    {
        int exp = int.Parse(MyInfoData.getLevelData(level).Exp);
        return exp;
    }
    private Vector3 getLevelScale(int level)
    {
        var scale = Vector3.one;
        for (int i = 1; i <= level; i++)
        {
            scale += float.Parse(MyInfoData.getVolumeConfigure().a) * Vector3.one;
        }
        return scale;
    }
    //根据等级获得速度
    private float getLevelSpeed(GameEntity ai, int level)
    {
        // Level 1 gives a minus b. Higher levels overwrite speed with moveSpeed minus b on each
        // pass, and level 0 or below returns the speed field's previous value.
        if (level == 1)
        {
            speed = (float.Parse(MyInfoData.getSpeedConfigure().a)) - float.Parse(MyInfoData.getSpeedConfigure().b);
        }
        else
        {
            for (int i = 2; i <= level; i++)
            {
                speed = ai.moveSpeed.speed - float.Parse(MyInfoData.getSpeedConfigure().b);
            }
        }
        return speed;
    }

}

public class UpSkillSystem : ReactiveSystem<InputEntity>
{
    private readonly Contexts ctx;
    IGroup<GameEntity> tankEntity;
    public UpSkillSystem(Contexts ctx) : base(ctx.input)
    {
        this.ctx = ctx;
    }

    protected override void Execute(List<InputEntity> entities)
    {
        tankEntity = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));
        // The input is flagged isInputDestroy after the tank loop, whether or not a tank matched.
        foreach (var input in entities)
        {
            foreach (var tank in tankEntity.GetEntities())
            {
                if (tank.iD.ID == input.skill.id)
                {
                    upSkill(tank, input.skill.skillType, input.skill.level);
                    if (tank.hasGameObject)
                    {
                        // The effect comes from pool "p", is parented and positioned on the tank,
                        // and is despawned after 1 second. The sound plays only for the local
                        // player's tank.
                        var effect = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(PathManager.upSkill)).gameObject;
                        if (tank.iD.ID==MyInfoData.ID)
                        {
                            MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.skinbutton,GlobalPersistanceData.Instance.SFXVolume);
                        }
                        UpdateParticalPosition.SetParent(effect, tank.gameObject.gameObject.transform);
                        effect.transform.position = tank.gameObject.gameObject.transform.position;
                        PoolManager.Pools["p"].Despawn(effect.transform, 1.0f);
                    }
                }
            }
            input.isInputDestroy = true;
        }
    }


    protected override bool Filter(InputEntity entity)
    {
        return entity.isUpSkill;
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.AllOf(InputMatcher.UpSkill));
    }

    /// <summary>
    /// Numeric skills add the level row value times the skin multiplier, e.g. attack 20 + 5 × 1.2 =
    /// 26. BagCount adds the level value only, and Elastic and Through take a parsed bool. The
    /// remaining listed cases swap SkillType or ShellType.
    /// </summary>
    void upSkill(GameEntity game, SkillType type, int level)
    {
        var tankSkinConfigure = MyInfoData.getTankSkinConfigure(game.tankSkinID.tankSkinID);
        switch (type)
        {
            case SkillType.Attack:
                game.ReplaceAttack(game.attack.attack + (float.Parse(MyInfoData.getLevelData(level).Attack)) * float.Parse(tankSkinConfigure.Attack));
                break;
            case SkillType.AttackRange:
                game.ReplaceAttackRange(game.attackRange.attackRange + (float.Parse(MyInfoData.getLevelData(level).AttackRange)) * float.Parse(tankSkinConfigure.AttackRange));
                break;
            case SkillType.AttackSpeed:
                // The sum starts from attackSpeed.attackSpeed and is stored in MoreAttackSpeed,
                // keeping its AttackSpeedBuff.
                game.ReplaceMoreAttackSpeed(game.attackSpeed.attackSpeed + (float.Parse(MyInfoData.getLevelData(level).AttackSpeed)) * float.Parse(tankSkinConfigure.AttackSpeed), game.moreAttackSpeed.AttackSpeedBuff);
                break;
            case SkillType.AttenuationCoefficient:
                game.ReplaceAttenuationCoefficient(game.attenuationCoefficient.attenuationCoefficient + (float.Parse(MyInfoData.getLevelData(level).AttenuationCoefficient)) * float.Parse(tankSkinConfigure.AttenuationCoefficient));
                break;
            case SkillType.BagCount:
                game.ReplaceBagCount(game.bagCount.bagCount + int.Parse(MyInfoData.getLevelData(level).BagCount));
                break;
            case SkillType.Charge:
                game.ReplaceSkillType(SkillTypeEnum.Charge);
                break;
            case SkillType.Crit:
                game.ReplaceCrit(game.crit.crit + (float.Parse(MyInfoData.getLevelData(level).Crit)) * float.Parse(tankSkinConfigure.Crit));
                break;
            case SkillType.Elastic:
                game.ReplaceElastic(bool.Parse(MyInfoData.getLevelData(level).Elastic));
                break;
            case SkillType.Health:
                // Raises Health and queues an upLevelAddHealth entry holding only the bonus,
                // reusing the list the same way upHealth does.
                game.ReplaceHealth(game.health.Health + (float.Parse(MyInfoData.getLevelData(level).Health)) * float.Parse(tankSkinConfigure.Health));
                List<UpdateHealthObject> updateHealthObjectList = null;
                if (game.hasUpdateHealth)
                {
                    if (game.updateHealth.updateHealthList != null)
                    {
                        updateHealthObjectList = game.updateHealth.updateHealthList;
                    }
                    else
                    {
                        updateHealthObjectList = new List<UpdateHealthObject>();
                    }
                }
                else
                {
                    updateHealthObjectList = new List<UpdateHealthObject>();
                }
                UpdateHealthObject updatehealth = new UpdateHealthObject();
                updatehealth.attackID = 0;
                updatehealth.updateType = UpdateHealthType.upLevelAddHealth;
                updatehealth.health = float.Parse(MyInfoData.getLevelData(level).Health) * float.Parse(tankSkinConfigure.Health);
                updateHealthObjectList.Add(updatehealth);
                game.ReplaceUpdateHealth(updateHealthObjectList);
                break;
            case SkillType.Missile:
                game.ReplaceShellType(ShellTypeEnum.DaoDan);
                break;
            case SkillType.MoveSpeed:
                // The bonus goes into the extraSpeed slot; levelSpeed and percent are kept.
                game.ReplaceExtraSpeed(game.extraSpeed.extraSpeed + (float.Parse(MyInfoData.getLevelData(level).MoveSpeed)) * float.Parse(tankSkinConfigure.MoveSpeed), game.extraSpeed.levelSpeed, game.extraSpeed.percent);
                break;
            case SkillType.Shell:
                game.ReplaceShellType(ShellTypeEnum.PaoDan);
                break;
            case SkillType.ShellSpeed:
                game.ReplaceShellSpeed(game.shellSpeed.shellSpeed + (float.Parse(MyInfoData.getLevelData(level).ShellSpeed)) * float.Parse(tankSkinConfigure.ShellSpeed));
                break;
            case SkillType.Shield:
                game.ReplaceSkillType(SkillTypeEnum.Shield);
                break;
            case SkillType.ShootRange:
                game.ReplaceShootRange(game.shootRange.shootRange + (float.Parse(MyInfoData.getLevelData(level).ShootRange)) * float.Parse(tankSkinConfigure.ShootRange));
                break;
            case SkillType.Shotgun:
                game.ReplaceShellType(ShellTypeEnum.SanDan);
                break;
            case SkillType.speedUp:
                game.ReplaceSkillType(SkillTypeEnum.SpeedUp);
                break;
            case SkillType.Through:
                game.ReplaceThrough(bool.Parse(MyInfoData.getLevelData(level).Through));
                break;
            case SkillType.xuliFire:
                game.ReplaceSkillType(SkillTypeEnum.xuliFire);
                break;
        }
    }
}
