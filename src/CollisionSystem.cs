using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// 吃道具: a pickup touched by a tank (the Collision entity PropBaseCtrl makes, self = the pickup,
/// other = the tank) gives its effect once: exp (with a level up past the level's Exp, to level
/// 30), blood as a health change, or a magnet (a MagnetGo entity for the tank, with the magnet's
/// range in PropValue and its time in frames in HoldOnTime). The pickup then loses its kind, so a
/// second touch gives nothing. In the tutorial the player's first exp raises OnEatEXP and its
/// first level up OnUpSkill.
/// </summary>
public class CollisionSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext gamectx;
    IGroup<GameEntity> magnets;
    bool isEatExp;
    bool isUpSkill;

    public CollisionSystem(Contexts ctx) : base(ctx.game)
    {
        gamectx = ctx.game;
        magnets = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.MagnetGo, GameMatcher.ID));
        GameEvent.evtGameGuidance.AddListener(Guidance);
    }

    void Guidance(GuidanceState state)
    {
        if (state == GuidanceState.Start)
        {
            isEatExp = false;
            isUpSkill = false;
        }
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity collision in entities)
        {
            GameEntity prop = collision.collision.self;
            GameEntity tank = collision.collision.other;
            collision.isDestroy = true;
            if (prop == null || tank == null || !prop.isEnabled || !tank.isEnabled || !tank.isTank)
            {
                continue;
            }
            if (tank.hasNoHealth && tank.noHealth.noHealth)
            {
                continue;
            }
            string num = MyInfoData.num.ToString();
            if (prop.isPropExp)
            {
                prop.isPropExp = false;
                AddExp(tank, int.Parse(MyInfoData.getExpConfigure(num).AddExp));
            }
            else if (prop.isPropMExp)
            {
                prop.isPropMExp = false;
                AddExp(tank, int.Parse(MyInfoData.getMExpConfigure(num).AddExp));
            }
            else if (prop.isPropBlood)
            {
                prop.isPropBlood = false;
                AddBlood(tank, float.Parse(MyInfoData.getBloodConfigure(num).AddBlood));
            }
            else if (prop.isPropMagnet)
            {
                prop.isPropMagnet = false;
                AddMagnet(tank, MyInfoData.getMagnetConfigure(num));
            }
        }
    }

    void AddExp(GameEntity tank, int exp)
    {
        if (tank.currentExp.value + exp < tank.exp.Exp)
        {
            tank.ReplaceCurrentExp(tank.currentExp.value + exp);
        }
        else if (tank.level.Level < 30)
        {
            tank.ReplaceLevel(tank.level.Level + 1);
            tank.ReplaceCurrentExp(tank.currentExp.value + exp - tank.exp.Exp);
            if (GlobalPersistanceData.isGuidance && !isUpSkill && tank.iD.ID == MyInfoData.ID)
            {
                isUpSkill = true;
                GameEvent.evtGameGuidance.Invoke(GuidanceState.OnUpSkill);
            }
        }
        if (GlobalPersistanceData.isGuidance && !isEatExp && tank.iD.ID == MyInfoData.ID)
        {
            isEatExp = true;
            GameEvent.evtGameGuidance.Invoke(GuidanceState.OnEatEXP);
        }
    }

    void AddBlood(GameEntity tank, float blood)
    {
        HitSystem.UpdateHealth(tank, tank.iD.ID, blood, default(UpdateHealthType));
    }

    void AddMagnet(GameEntity tank, Magnet config)
    {
        float time = float.Parse(config.time) * FPSCtrl.FPS;
        foreach (GameEntity magnet in magnets.GetEntities())
        {
            if (magnet.iD.ID == tank.iD.ID)
            {
                magnet.ReplaceHoldOnTime(time);
                return;
            }
        }
        GameEntity magnetGo = gamectx.CreateEntity();
        magnetGo.AddID(tank.iD.ID);
        magnetGo.AddHoldOnTime(time);
        magnetGo.isMagnetGo = true;
        magnetGo.AddPropValue(float.Parse(config.range));
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasCollision && !entity.isDestroy;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.Collision);
    }
}
