using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// 爆炸伤害: a Hit hurts every living, not invincible tank within its radius (measured to the tank's
/// edge, so the tank it struck is always in) except the tank that fired it. The damage is the
/// shell's hurt value, doubled on a crit (the shooter's crit chance, carried by the shell), cut by a
/// shield (DamDown); a missile's wider blast hurts the tanks beyond its radius by its second damage.
/// The player's crits pop their damage over the player's tank (CritText, under CritUI). The damage
/// is queued as an UpdateHealth change and the shooter is kept in HurtByWho for the kill.
/// </summary>
public class HitSystem : ReactiveSystem<GameEntity>
{
    IGroup<GameEntity> tanks;
    bool isKillAi;

    public HitSystem(Contexts ctx) : base(ctx.game)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.Position, GameMatcher.CurrentHealth));
        GameEvent.evtGameGuidance.AddListener(Guidance);
    }

    void Guidance(GuidanceState state)
    {
        if (state == GuidanceState.Start)
        {
            isKillAi = false;
        }
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity hit in entities)
        {
            bool crit = hit.hasCrit && Random.Range(0f, 1f) < hit.crit.crit;
            foreach (GameEntity tank in tanks.GetEntities())
            {
                if (tank.iD.ID == hit.iD.ID || tank.isInvincible || (tank.hasNoHealth && tank.noHealth.noHealth))
                {
                    continue;
                }
                Vector3 offset = tank.position.position - hit.position.position;
                offset.y = 0.0f;
                float dist = offset.magnitude - (tank.hasScale ? tank.scale.scale.x : 1f);
                float hurt;
                if (dist <= hit.attackRange.attackRange)
                {
                    hurt = hit.hurtValue.hurtValue;
                }
                else if (hit.hasDaoDanAttack && dist <= hit.daoDan_AttackRangeComponet.value)
                {
                    hurt = hit.daoDanAttack.value;
                }
                else
                {
                    continue;
                }
                if (crit)
                {
                    hurt = hurt * 2f;
                }
                if (tank.hasDamDown)
                {
                    hurt = hurt * tank.damDown.value;
                }
                Hurt(tank, hit, hurt);
                if (crit && hit.iD.ID == MyInfoData.ID)
                {
                    ShowCrit(hurt);
                }
            }
            hit.isDestroy = true;
        }
    }

    void Hurt(GameEntity tank, GameEntity hit, float hurt)
    {
        // UpdateHealthType has no member for a shell; only upLeveltoFull is ever read from it.
        tank.ReplaceHurtByWho(hit.name.name, hit.iD.ID);
        UpdateHealth(tank, hit.iD.ID, -hurt, default(UpdateHealthType));

        //新手引导: the player's first kill of an AI
        if (GlobalPersistanceData.isGuidance && !isKillAi && hit.iD.ID == MyInfoData.ID && tank.isAI
            && tank.currentHealth.currentHealth - hurt <= 0)
        {
            isKillAi = true;
            GameEvent.evtGameGuidance.Invoke(GuidanceState.OnKillAi);
        }
    }

    void ShowCrit(float hurt)
    {
        CritText critText = Object.FindObjectOfType<CritUICtrl>().GetComponentInChildren<CritText>(true);
        critText.text.text = Mathf.RoundToInt(hurt).ToString();
        critText.gameObject.SetActive(false);
        critText.gameObject.SetActive(true);
    }

    /// <summary>
    /// Queues a health change on the tank's UpdateHealth list, for UpdateCurrentHealthSystem.
    /// </summary>
    public static void UpdateHealth(GameEntity tank, int attackID, float health, UpdateHealthType type)
    {
        List<UpdateHealthObject> updateHealthList;
        if (tank.hasUpdateHealth && tank.updateHealth.updateHealthList != null)
        {
            updateHealthList = tank.updateHealth.updateHealthList;
        }
        else
        {
            updateHealthList = new List<UpdateHealthObject>();
        }
        UpdateHealthObject updateHealthObject = new UpdateHealthObject();
        updateHealthObject.attackID = attackID;
        updateHealthObject.updateType = type;
        updateHealthObject.health = health;
        updateHealthList.Add(updateHealthObject);
        tank.ReplaceUpdateHealth(updateHealthList);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isHit && !entity.isDestroy;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Hit, GameMatcher.Position, GameMatcher.HurtValue, GameMatcher.AttackRange));
    }
}
