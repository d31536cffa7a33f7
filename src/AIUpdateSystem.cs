/*
 * Chooses behaviours for AI-controlled tanks each frame and applies them as component changes on
 * their entities. Execute visits every living, non-invincible AI tank. executeEntity runs a full
 * scan only when the entity's aIConfigure.currentTick countdown reaches zero; on other frames it
 * only decrements it. The fire toggle and the stale-target checks run on frames where that
 * countdown divides by 3 or 4. A scan sorts nearby tanks, props, air drops and shells into shared
 * scratch dictionaries, then applies decisions in a fixed order where later ones overwrite earlier
 * ones, and the MidLevel safe-area move runs last. Per-AI memory, such as candidate IDs and delay
 * countdowns, lives in each entity's aIConfigure rather than in this system.
 */
using Entitas;
using UnityEngine;
using System.Linq;
using Pathfinding;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 暂时只考虑玩家坦克的情况
/// </summary>
public class AIUpdateSystem : IInitializeSystem, IExecuteSystem
{
    /// <summary>
    /// Game context that Initialize takes its groups from.
    /// </summary>
    readonly GameContext ctx;

    int tick = 5;

    /// <summary>
    /// Entitas groups stay current as entities gain or lose components, so they are fetched once in
    /// Initialize. ais holds the tanks this system drives. tanksGroup is searched for the player's
    /// tank by MyInfoData.ID. battleGroup is read only in MidLevel mode.
    /// </summary>
    Entitas.IGroup<GameEntity> ais;
    Entitas.IGroup<GameEntity> tanksGroup;
    Entitas.IGroup<GameEntity> battleGroup;

    GameEntity myTankEntity;

    //检测周围敌人发生的事件
    Collider[] colls;
    
    Dictionary<GameEntity, float> tankDic;
    /// <summary>
    /// Enemies found in one scan, bucketed by ThinkAttack score: below -0.1 into tankEscape, from
    /// -0.1 to 1 into tankAttack, above 1 into tankFollow. The stored value is that score.
    /// </summary>
    Dictionary<GameEntity, float> tankEscape;
    Dictionary<GameEntity, float> tankAttack;
    Dictionary<GameEntity, float> tankFollow;

    /// <summary>
    /// Pickups in range, keyed by entity and valued by distance from the AI, so the nearest one can
    /// be picked.
    /// </summary>
    Dictionary<GameEntity, float> bloodDic;
    Dictionary<GameEntity, float> expDic;

    /// <summary>
    /// Shells found by the shield check with their distances; filled only for AIs whose skill is
    /// Shield and whose useSkill is on.
    /// </summary>
    Collider[] shellColls;
    Dictionary<GameEntity, float> shellDic;


    /// <summary>
    /// Sorted copies of the dictionaries above, rebuilt with OrderBy and ToDictionary; only the
    /// first entry of each copy is read.
    /// </summary>
    Dictionary<GameEntity, float> tank1;
    Dictionary<GameEntity, float> exp1;
    Dictionary<GameEntity, float> blood1;
    Dictionary<GameEntity, float> shell1;
    Dictionary<GameEntity, float> airDrop;
    Dictionary<GameEntity, float> airDrop1;


    int gotoAirDrop;

    /// <summary>
    /// Scratch values shared by every AI during a frame. Each is assigned before it is read, so
    /// nothing carries over between calls.
    /// </summary>
    float distance;
    float thinkValue;
    float lockTankScale;

    Vector2 randomVector2;
    float randomValue;
    Vector3 randomVector3;

    /// <summary>
    /// Stores only the game context; groups and dictionaries are created in Initialize.
    /// </summary>
    public AIUpdateSystem(Contexts ctx)
    {
        this.ctx = ctx.game;
    }
    //开始游戏就开始工作的函数
    public void Initialize()
    {
        myTankEntity = null;

        // Only entities with both AI and Tank components are driven by Execute.
        ais = ctx.GetGroup(GameMatcher.AllOf(GameMatcher.AI, GameMatcher.Tank));

        tanksGroup= ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));
        battleGroup = ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Battle));
        // Every scratch dictionary must exist before the first Execute, because executeEntity
        // clears them without null checks.
        tankDic = new Dictionary<GameEntity, float>();
        bloodDic = new Dictionary<GameEntity, float>();
        expDic = new Dictionary<GameEntity, float>();
        shellDic = new Dictionary<GameEntity, float>();
        tankEscape = new Dictionary<GameEntity, float>();
        tankAttack = new Dictionary<GameEntity, float>();
        tankFollow = new Dictionary<GameEntity, float>();

        tank1 = new Dictionary<GameEntity, float>();
        exp1 = new Dictionary<GameEntity, float>();
        blood1 = new Dictionary<GameEntity, float>();
        shell1 = new Dictionary<GameEntity, float>();
        airDrop = new Dictionary<GameEntity, float>();
        airDrop1 = new Dictionary<GameEntity, float>();
    }



    public void Execute()
    {
        foreach (var ai in ais.GetEntities())
        {
            // Dead (noHealth set) or invincible AIs are skipped entirely, so their countdown stays
            // frozen instead of being decremented.
            if (ai.hasNoHealth && ai.noHealth.noHealth|| ai.isInvincible)
            {
                continue;
            }

            // The first TestCtrl flag gates executeEntity and EscapeAIAreaExecute; the second
            // gates tankFireExecute. Within this class currentTick changes only inside
            // executeEntity, so the %3 and %4 cadences below advance only while the first flag is
            // on.
            if (TestCtrl.instance.ai移动)
            {
                executeEntity(ai);
                // Runs after executeEntity, so on a scan frame it sees the countdown just reset to
                // aIConfigure.tick.
                EscapeAIAreaExecute(ai);
            }
            if (TestCtrl.instance.ai攻击)
            {
                tankFireExecute(ai);
            }
        }
    }


    /// <summary>
    /// Full decision pass for one AI. It scans only when the entity has NoHealth, is alive and its
    /// countdown is at or below zero; otherwise, including when NoHealth is absent, it just
    /// decrements currentTick. With tick = 5 the values left after this call run 5,4,3,2,1,0,5, so
    /// a scan happens every sixth frame.
    /// </summary>
    private void executeEntity(GameEntity ai)
    {
        if (ai.hasNoHealth && !ai.noHealth.noHealth && ai.aIConfigure.currentTick <= 0)
        {
            // The dictionaries are shared across AIs. Leftovers from the previous AI would mix
            // into this AI's choices, and Add would throw on an enemy that both AIs saw.
            tankDic.Clear();
            bloodDic.Clear();
            expDic.Clear();
            tankEscape.Clear();
            tankAttack.Clear();
            tankFollow.Clear();
            shellDic.Clear();
            tank1.Clear();
            exp1.Clear();
            blood1.Clear();
            shell1.Clear();
            airDrop.Clear();

            // The countdown is reset before any decision, so every path below counts toward the
            // next scan.
            ai.aIConfigure.currentTick = ai.aIConfigure.tick;

            // One sphere query of radius aIConfigure.area over the tank, prop and air-drop layers.
            // The tank branch compares IDs so the AI never treats its own entity as an enemy.
            colls = Physics.OverlapSphere(ai.position.position, ai.aIConfigure.area, LayerCtrl.instance.TankMask | LayerCtrl.instance.PropMask|LayerCtrl.instance.AirDrop);
            foreach (var item in colls)
            {
                //发现敌人
                if (item.gameObject.layer == LayerCtrl.instance.TankLayer && item.gameObject.HasEntity() && item.gameObject.GetEntity().iD.ID != ai.iD.ID)
                {
                    // Dead enemies are ignored.
                    if (item.gameObject.GetEntity().hasNoHealth && item.gameObject.GetEntity().noHealth.noHealth)
                    {
                        continue;
                    }
                    //可以判断草丛问题
                    if (ai.inGrass.id==0)
                    {
                        // Grass visibility rule. If the AI is outside grass, an enemy in grass
                        // counts only when the AI's renderTime points at that enemy with
                        // isRenderer set. If the AI is in grass, an enemy in a different patch
                        // needs the same. An enemy in the same patch or in open ground passes.
                        if (item.gameObject.GetEntity().inGrass.id != 0 && (!ai.hasRenderTime || ai.renderTime.renderers.id != item.gameObject.GetEntity().iD.ID || !ai.renderTime.renderers.isRenderer))
                        {
                            continue;
                        }
                    }
                    else if(item.gameObject.GetEntity().inGrass.id != 0&& ai.inGrass.id != item.gameObject.GetEntity().inGrass.id)
                    {
                        if (!ai.hasRenderTime || ai.renderTime.renderers.id != item.gameObject.GetEntity().iD.ID || !ai.renderTime.renderers.isRenderer)
                        {
                            continue;
                        }
                    }
                    distance = Vector3.Distance(ai.position.position, item.gameObject.GetEntity().position.position);
                    thinkValue = ThinkAttack(ai,item.gameObject.GetEntity());
                    // Worked example with area 20, an enemy 10 away and equal levels. Equal health
                    // gives 1 - 0.5 + 0 = 0.5, an attack candidate. The AI at 50 health against
                    // 150 gives 0.5 - 2 = -1.5, an escape candidate. Equal health with the AI one
                    // level higher gives 1.5, a follow candidate.
                    if (thinkValue<-0.1f)
                    {
                        // An enemy scoring below -0.1 but farther away than escapeDistance lands
                        // in no bucket and is ignored this scan.
                        if (distance <=ai.aIConfigure.escapeDistance)
                        {
                            tankEscape.Add(item.gameObject.GetEntity(), thinkValue);
                        }
                    }
                    else if(thinkValue >= -0.1f && thinkValue <= 1f)
                    {
                        tankAttack.Add(item.gameObject.GetEntity(), thinkValue);
                    }
                    else if(thinkValue > 1f)
                    {
                        tankFollow.Add(item.gameObject.GetEntity(), thinkValue);
                    }
                }
                else if(item.gameObject.layer == LayerCtrl.instance.PropLayer)
                {
                    //发现道具
                    if (item.gameObject.GetEntity().isPropBlood)
                    {
                        // && binds tighter than ||. A blood prop is wanted when health is at or
                        // below bloodValue, or when no enemy has been bucketed yet and health is
                        // at most 80% of max. "Yet" depends on collider order: enemies the sphere
                        // query returns after this prop are not counted.
                        if(ai.currentHealth.currentHealth <= ai.aIConfigure.bloodValue || tankEscape.Count+tankFollow.Count+tankAttack.Count<=0 && ai.currentHealth.currentHealth / ((float)ai.health.Health) <= 0.8f)
                        {
                            distance = Vector3.Distance(ai.position.position, item.gameObject.GetEntity().position.position);
                            bloodDic.Add(item.gameObject.GetEntity(), distance);
                        }
                    }
                    else if(item.gameObject.GetEntity().isPropExp || item.gameObject.GetEntity().isPropMExp)
                    {
                        bool hasMyInfo = false;
                        // Experience props are kept only if they lie less than 90 degrees off the
                        // direction from the AI toward the player's tank, the tank whose ID equals
                        // MyInfoData.ID.
                        foreach (var e in tanksGroup.GetEntities())
                        {
                            if(e.iD.ID == MyInfoData.ID)
                            {
                                hasMyInfo = true;

                                Vector3 vector = item.gameObject.GetEntity().position.position - ai.position.position;

                                if (Vector3.Angle(vector.normalized, (e.position.position - ai.position.position).normalized) < 90)
                                {
                                    distance = Vector3.Distance(ai.position.position, item.gameObject.GetEntity().position.position);
                                    expDic.Add(item.gameObject.GetEntity(), distance);
                                }
                            }
                        }
                        // With no player tank in tanksGroup, the direction filter is not applied.
                        if (!hasMyInfo)
                        {
                            distance = Vector3.Distance(ai.position.position, item.gameObject.GetEntity().position.position);
                            expDic.Add(item.gameObject.GetEntity(), distance);
                        }
                    }
                }
                else if(item.gameObject.layer == LayerCtrl.instance.AirDropLayer)
                {
                    // Air drops are kept by distance, with no health or enemy condition.
                    distance = Vector3.Distance(ai.position.position, item.gameObject.GetEntity().position.position);
                    airDrop.Add(item.gameObject.GetEntity(), distance);
                }
            }

            // Nothing of interest is in range, so a random point around the player's tank becomes
            // the target.
            if(bloodDic.Count==0 && expDic.Count == 0 && tankAttack.Count == 0 && tankEscape.Count == 0 && tankFollow.Count == 0 && airDrop.Count==0)
            {
                //随机位置
                foreach (var item in tanksGroup.GetEntities())
                {
                    // Only the player's tank is used as the anchor. If it is not in tanksGroup,
                    // neither the target nor the action changes on this path.
                    if (item.iD.ID == MyInfoData.ID)
                    {
                        ai.aITarget.targetT.position = getRandomPosition(item);
                        ai.ReplaceAIActionType(AIActionType.gotoRandomPosition);
                    }
                }
                
            }

            // Order matters. The air drop is set first, then blood or experience, then escape or
            // follow. Each later step that runs overwrites actionType, and the target where it
            // sets one, so the last step that applies wins.
            if (airDrop.Count>0)
            {
                airDrop1.Clear();
                // The loop reads the first entry of a copy built in ascending distance order, i.e.
                // the nearest drop, then breaks.
                airDrop1 = airDrop.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                foreach (var item in airDrop1)
                {
                    ai.ReplaceAIActionType(AIActionType.findAirDrop);
                    ai.aITarget.targetT.position = item.Key.gameObject.gameObject.transform.position;
                    break;
                }
            }

            if (bloodDic.Count > 0)
            {
                blood1.Clear();
                blood1 = bloodDic.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                foreach (var item in blood1)
                {
                    ai.ReplaceAIActionType(AIActionType.findBlood);
                    ai.aITarget.targetT.position = item.Key.gameObject.gameObject.transform.position;
                    break;
                }
                // A held prop whose propsType is Health is used as soon as the AI heads for blood,
                // and the held slot is emptied.
                if (ai.hasHaveWhichPropType)
                {
                    if (ai.haveWhichPropType.propsType == PropsModleType.Health)
                    {
                        PropsModleHealth tempModel = MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle);
                        if (tempModel != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(tempModel.AddHealth));
                        }
                        ai.ReplaceHaveWhichPropType(PropsModleType.none, true, BattlePropType.none);
                    }
                }
            }
            else if (bloodDic.Count <= 0 && expDic.Count > 0 && ai.aIConfigure.findExp && tankEscape.Count == 0 && tankFollow.Count == 0 && tankAttack.Count == 0)
            {
                exp1.Clear();
                exp1 = expDic.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                foreach (var item in exp1)
                {
                    ai.ReplaceAIActionType(AIActionType.findExp);
                    ai.aITarget.targetT.position = item.Key.gameObject.gameObject.transform.position;
                    break;
                }
            }


            // Only one enemy bucket is acted on: escape first, then follow, then attack.
            if (tankEscape.Count>0)
            {
                tank1.Clear();
                // Ascending by score, so the enemy with the most negative score is the one fled
                // from.
                tank1 = tankEscape.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                foreach (var item in tank1)
                {
                    ai.ReplaceAIActionType(AIActionType.escape);
                    // The lock and the escape have separate delays. The escape point moves only
                    // once delayedEscapeTime's countdown for this enemy has run out.
                    delayedLockTargetTime(ai, item.Key);
                    delayedEscapeTime(ai, item.Key);
                    break;
                }
                // Held props are used at once, whatever the delays.
                aiUseSkillEscape(ai);
            }
            else if (tankFollow.Count > 0)
            {
                tank1.Clear();
                // Descending by score, so the enemy with the highest score is chased.
                tank1 = tankFollow.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                foreach (var item in tank1)
                {
                    ai.ReplaceAIActionType(AIActionType.followAttack);
                    delayedLockTargetTime(ai, item.Key);
                    delayedFollowTime(ai, item.Key);
                    // This runs after delayedFollowTime, so on every follow scan the target ends
                    // at the enemy's transform position, whatever delayedFollowTime did.
                    ai.aITarget.targetT.position = item.Key.gameObject.gameObject.transform.position;
                    break;
                }
                aiUseSkillFollow(ai);
            }
            else if (tankAttack.Count > 0)
            {
                // Attack keeps whatever actionType earlier steps or earlier scans set; it only
                // works toward a lock.
                tank1.Clear();
                tank1 = tankAttack.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                foreach (var item in tank1)
                {
                    delayedLockTargetTime(ai, item.Key);
                    break;
                }
                aiUseSkillAttack(ai);
            }
            else
            {
                // No enemy was bucketed, so pending candidates are forgotten. An existing
                // lockTarget component is not removed here.
                resetDelayedLockTarget(ai);
            }

            // Shield users look for shells within the same radius.
            if(ai.skillType.skill == SkillTypeEnum.Shield && ai.aIConfigure.useSkill)
            {
                shellColls = Physics.OverlapSphere(ai.position.position, ai.aIConfigure.area, LayerCtrl.instance.ShellMask);
                foreach (var item in shellColls)
                {
                    // Shells carrying the AI's own ID are skipped.
                    if (item.gameObject.HasEntity() && item.gameObject.GetEntity().iD.ID != ai.iD.ID)
                    {
                        distance = Vector3.Distance(ai.position.position, item.gameObject.GetEntity().position.position);
                        shellDic.Add(item.gameObject.GetEntity(), distance);
                    }
                }
                shell1.Clear();
                shell1 = shellDic.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                // Only the nearest shell is tested, because the loop breaks after its first entry.
                foreach (var item1 in shell1)
                {
                    // The shield goes up when currentSpeed / FPS * tick is less than the shell's
                    // distance and the shell's heading is within 10 degrees of the direction to
                    // the AI. Example: speed 30, FPS 30, tick 5 gives 5, so an aimed shell 8 away
                    // triggers it and one 4 away does not.
                    if(((float)item1.Key.currentSpeed.currentSpeed) / FPSCtrl.FPS * ai.aIConfigure.tick < item1.Value)
                    {
                        Vector3 heading = item1.Key.rotation.rotation * Vector3.forward;
                        if(Vector3.Angle(heading, (ai.position.position - item1.Key.position.position).normalized) < 10)
                        {
                            ai.ReplaceSkillPutDown(SkillPutDownType.Up);
                        }
                    }
                    break;
                }
                
            }
            // Battle status is refreshed before AIInBattle reads aIStatusInBattle. Both return at
            // once outside MidLevel mode.
            setBattleAIStatus(ai);
            AIInBattle(ai);
        }
        else
        {
            // On a non-scan frame the AI only counts down.
            ai.aIConfigure.currentTick--;
        }
    }

    /// <summary>
    /// While a lock target exists, flips FirePutDown between Down and Up on frames where
    /// currentTick divides by 3. With tick = 5 the countdown runs 5,4,3,2,1,0, so it flips at 3 and
    /// 0, giving one press and one release per scan cycle. Without a lock, FirePutDown is not
    /// touched.
    /// </summary>
    private void tankFireExecute(GameEntity ai)
    {
        if (ai.aIConfigure.currentTick % 3 == 0)
        {
            if (ai.hasLockTarget)
            {
                if (ai.firePutDown.putdown != FirePutDownEnum.Down)
                {
                    ai.ReplaceFirePutDown(FirePutDownEnum.Down);
                }
                else
                {
                    ai.ReplaceFirePutDown(FirePutDownEnum.Up);
                }
            }
        }
    }

    /// <summary>
    /// Uses the held prop during a follow. haveWhichPropType.type chooses between model props,
    /// looked up from GlobalPersistanceData, and battle props from MyInfoData's configures.
    /// HoldOnTime values are multiplied by FPSCtrl.FPS before being stored.
    /// </summary>
    private void aiUseSkillFollow(GameEntity ai)
    {
        if (ai.hasHaveWhichPropType)
        {
            // Grass and Mine model props have no case here, so this method does nothing with them.
            if (ai.haveWhichPropType.type)
            {
                switch (ai.haveWhichPropType.propsType)
                {
                    case PropsModleType.Health:
                        PropsModleHealth tempModel1 = MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle);
                        if (tempModel1 != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(tempModel1.AddHealth));
                        }
                        break;
                    case PropsModleType.Brambles:
                        PropsModleBrambles tempModel2 = MyInfoData.getPropsModleBrambles(GlobalPersistanceData.Instance.bramblesPropsModle);
                        if (tempModel2 != null)
                        {
                            ai.ReplaceBramblesPropSkill(true, float.Parse(tempModel2.HoldOnTime) * FPSCtrl.FPS, float.Parse(tempModel2.X), float.Parse(tempModel2.Z));
                        }
                        break;
                    case PropsModleType.MoreAttack:
                        PropsModleMoreAttack tempModel3 = MyInfoData.getPropsModleMoreAttack(GlobalPersistanceData.Instance.MoreAttackPropsModle);
                        if (tempModel3 != null)
                        {
                            ai.ReplaceMoreAttackPropSkill(true, float.Parse(tempModel3.HoldOnTime) * FPSCtrl.FPS, float.Parse(tempModel3.AttackSpeed));
                        }
                        break;
                }
            }
            else
            {
                switch (ai.haveWhichPropType.battlePropType)
                {
                    case BattlePropType.blood:
                        BattleBloodConfigure bloodConfigure = MyInfoData.getBattleBloodConfigure();
                        if (bloodConfigure != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(bloodConfigure.AddHealth));
                        }
                        break;
                    case BattlePropType.grass:
                        BattleGrassConfigure grassConfigure = MyInfoData.getBattleGrassConfigure();
                        if (grassConfigure != null)
                        {
                            ai.ReplaceGrassPropSkill(true, float.Parse(grassConfigure.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case BattlePropType.petrifaction:
                        BattlePetrifactionConfigure battlePetrifactionConfigure = MyInfoData.getBattlePetrifactionConfigure();
                        if (battlePetrifactionConfigure != null)
                        {
                            ai.AddBattlePetrifaction(int.Parse(battlePetrifactionConfigure.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case BattlePropType.moreAttack:
                        BattleMoreAttackConfigure battleMoreAttackConfigure = MyInfoData.getBattleMoreAttackConfigure();
                        ai.ReplaceMoreAttackPropSkill(true, float.Parse(battleMoreAttackConfigure.HoldOnTime) * FPSCtrl.FPS, float.Parse(battleMoreAttackConfigure.AttackSpeed));
                        break;
                }
            }
        }
        // Afterwards the held slot is emptied, except for a Mine model prop, which stays held for
        // aiUseSkillEscape.
        if (!(ai.haveWhichPropType.type && (ai.haveWhichPropType.propsType == PropsModleType.Mine)))
        {
            ai.ReplaceHaveWhichPropType(PropsModleType.none, true, BattlePropType.none);
        }
    }

    /// <summary>
    /// Same as aiUseSkillFollow, but the model Grass prop also has a case here; Mine still has
    /// none.
    /// </summary>
    private void aiUseSkillAttack(GameEntity ai)
    {
        if (ai.hasHaveWhichPropType)
        {
            if (ai.haveWhichPropType.type)
            {
                switch (ai.haveWhichPropType.propsType)
                {
                    case PropsModleType.Health:
                        PropsModleHealth bb = MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle);
                        if (bb != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(bb.AddHealth));
                        }
                        break;
                    case PropsModleType.Brambles:
                        PropsModleBrambles cc = MyInfoData.getPropsModleBrambles(GlobalPersistanceData.Instance.bramblesPropsModle);
                        if (cc != null)
                        {
                            ai.ReplaceBramblesPropSkill(true, float.Parse(cc.HoldOnTime) * FPSCtrl.FPS, float.Parse(cc.X), float.Parse(cc.Z));
                        }
                        break;
                    case PropsModleType.Grass:
                        PropsModleGrass gg = MyInfoData.getPropsModleGrass(GlobalPersistanceData.Instance.grassPropsModle);
                        if (gg != null)
                        {
                            ai.ReplaceGrassPropSkill(true, float.Parse(gg.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case PropsModleType.MoreAttack:
                        PropsModleMoreAttack dd = MyInfoData.getPropsModleMoreAttack(GlobalPersistanceData.Instance.MoreAttackPropsModle);
                        if (dd != null)
                        {
                            ai.ReplaceMoreAttackPropSkill(true, float.Parse(dd.HoldOnTime) * FPSCtrl.FPS, float.Parse(dd.AttackSpeed));
                        }
                        break;
                }
            }
            else
            {
                switch (ai.haveWhichPropType.battlePropType)
                {
                    case BattlePropType.blood:
                        BattleBloodConfigure bloodConfigure = MyInfoData.getBattleBloodConfigure();
                        if (bloodConfigure != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(bloodConfigure.AddHealth));
                        }
                        break;
                    case BattlePropType.grass:
                        BattleGrassConfigure grassConfigure = MyInfoData.getBattleGrassConfigure();
                        if (grassConfigure != null)
                        {
                            ai.ReplaceGrassPropSkill(true, float.Parse(grassConfigure.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case BattlePropType.petrifaction:
                        BattlePetrifactionConfigure battlePetrifactionConfigure = MyInfoData.getBattlePetrifactionConfigure();
                        if (battlePetrifactionConfigure != null)
                        {
                            ai.AddBattlePetrifaction(int.Parse(battlePetrifactionConfigure.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case BattlePropType.moreAttack:
                        BattleMoreAttackConfigure battleMoreAttackConfigure = MyInfoData.getBattleMoreAttackConfigure();
                        ai.ReplaceMoreAttackPropSkill(true, float.Parse(battleMoreAttackConfigure.HoldOnTime) * FPSCtrl.FPS, float.Parse(battleMoreAttackConfigure.AttackSpeed));
                        break;
                }
            }
        }
        // As in the follow variant, a held Mine keeps its slot.
        if (!(ai.haveWhichPropType.type && (ai.haveWhichPropType.propsType == PropsModleType.Mine)))
        {
            ai.ReplaceHaveWhichPropType(PropsModleType.none, true, BattlePropType.none);
        }
    }

    /// <summary>
    /// Escape variant. Of the three aiUseSkill methods, it is the only one with a case for the Mine
    /// model prop.
    /// </summary>
    private void aiUseSkillEscape(GameEntity ai)
    {
        if (ai.hasHaveWhichPropType)
        {
            if (ai.haveWhichPropType.type)
            {
                switch (ai.haveWhichPropType.propsType)
                {
                    case PropsModleType.Health:
                        PropsModleHealth tempModel1 = MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle);
                        if (tempModel1 != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(tempModel1.AddHealth));
                        }
                        break;
                    case PropsModleType.Brambles:
                        PropsModleBrambles tempModel2 = MyInfoData.getPropsModleBrambles(GlobalPersistanceData.Instance.bramblesPropsModle);
                        if (tempModel2 != null)
                        {
                            ai.ReplaceBramblesPropSkill(true, float.Parse(tempModel2.HoldOnTime) * FPSCtrl.FPS, float.Parse(tempModel2.X), float.Parse(tempModel2.Z));
                        }
                        break;
                    case PropsModleType.Grass:
                        PropsModleGrass tempModel3 = MyInfoData.getPropsModleGrass(GlobalPersistanceData.Instance.grassPropsModle);
                        if (tempModel3 != null)
                        {
                            ai.ReplaceGrassPropSkill(true, float.Parse(tempModel3.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case PropsModleType.MoreAttack:
                        PropsModleMoreAttack tempModel4 = MyInfoData.getPropsModleMoreAttack(GlobalPersistanceData.Instance.MoreAttackPropsModle);
                        if (tempModel4 != null)
                        {
                            ai.ReplaceMoreAttackPropSkill(true, float.Parse(tempModel4.HoldOnTime) * FPSCtrl.FPS, float.Parse(tempModel4.AttackSpeed));
                        }
                        break;
                    // The first use builds the mine skill from the model. Later uses replace the
                    // component with its current count, HoldOnTime, r and hurt.
                    case PropsModleType.Mine:
                        if (!ai.hasMinePropSkill)
                        {
                            PropsModleMine tempModel5 = MyInfoData.getPropsModleMine(GlobalPersistanceData.Instance.minePropsModle);
                            if (tempModel5 != null)
                            {
                                ai.ReplaceMinePropSkill(true, int.Parse(tempModel5.Count), float.Parse(tempModel5.HoldOnTime) * FPSCtrl.FPS, float.Parse(tempModel5.r), float.Parse(tempModel5.hurt));
                            }
                        }
                        else
                        {
                            ai.ReplaceMinePropSkill(true, ai.minePropSkill.count, ai.minePropSkill.HoldOnTime, ai.minePropSkill.r, ai.minePropSkill.hurt);
                        }
                        // A held Mine is released only when the skill's count is 1. Otherwise it
                        // stays held, and the next escape scan uses it again.
                        if (ai.minePropSkill.count == 1)
                        {
                            ai.ReplaceHaveWhichPropType(PropsModleType.none, true, BattlePropType.none);
                        }
                        break;
                }
            }
            else
            {
                switch (ai.haveWhichPropType.battlePropType)
                {
                    case BattlePropType.blood:
                        BattleBloodConfigure bloodConfigure = MyInfoData.getBattleBloodConfigure();
                        if (bloodConfigure != null)
                        {
                            ai.ReplaceHealthPropSkill(true, float.Parse(bloodConfigure.AddHealth));
                        }
                        break;
                    case BattlePropType.grass:
                        BattleGrassConfigure grassConfigure = MyInfoData.getBattleGrassConfigure();
                        if (grassConfigure != null)
                        {
                            ai.ReplaceGrassPropSkill(true, float.Parse(grassConfigure.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case BattlePropType.petrifaction:
                        BattlePetrifactionConfigure battlePetrifactionConfigure = MyInfoData.getBattlePetrifactionConfigure();
                        if (battlePetrifactionConfigure != null)
                        {
                            ai.AddBattlePetrifaction(int.Parse(battlePetrifactionConfigure.HoldOnTime) * FPSCtrl.FPS);
                        }
                        break;
                    case BattlePropType.moreAttack:
                        BattleMoreAttackConfigure battleMoreAttackConfigure = MyInfoData.getBattleMoreAttackConfigure();
                        ai.ReplaceMoreAttackPropSkill(true, float.Parse(battleMoreAttackConfigure.HoldOnTime) * FPSCtrl.FPS, float.Parse(battleMoreAttackConfigure.AttackSpeed));
                        break;
                }
            }
        }
        // A Mine model prop keeps its slot; every other held prop is cleared.
        if (!(ai.haveWhichPropType.type && (ai.haveWhichPropType.propsType == PropsModleType.Mine)))
        {
            ai.ReplaceHaveWhichPropType(PropsModleType.none, true, BattlePropType.none);
        }
    }


    /// <summary>
    /// On countdown values divisible by 4 (4 and 0 with tick 5), drops stale targets. Each check
    /// re-tests hasLockTarget because an earlier check may have removed the lock.
    /// </summary>
    private void EscapeAIAreaExecute(GameEntity ai)
    {
        if (ai.aIConfigure.currentTick % 4 == 0)
        {
            //锁定的目标会过时
            if (ai.hasAITarget && ai.aITarget.targetT != null && ai.hasAIActionType && ai.aIActionType.actionType == AIActionType.followAttack)
            {
                // A follow target more than area + 3 away is moved onto the AI's own position.
                if(Vector3.Distance(ai.aITarget.targetT.position, ai.position.position) > ai.aIConfigure.area+3)
                {
                    ai.aITarget.targetT.position = ai.position.position;
                }
            }
            if (ai.hasLockTarget)
            {
                // A locked target without NoHealth, or one marked dead, is unlocked.
                if (!ai.lockTarget.now.hasNoHealth || ai.lockTarget.now.noHealth.noHealth)
                {
                    ai.RemoveLockTarget();
                }
            }
            // The lock is dropped when scene geometry blocks the straight line between the two
            // tanks.
            if (ai.hasLockTarget && hasObstacle(ai.position.position, ai.lockTarget.now.position.position))
            {
                ai.RemoveLockTarget();
            }
            if (ai.hasLockTarget && ai.lockTarget.now.hasPosition)
            {
                // The range allowance grows with the target's scale. With area 20 and scale.x 1.5
                // the lock drops beyond 23 units; without a Scale component there is no allowance.
                lockTankScale = !ai.lockTarget.now.hasScale ? 0f : ai.lockTarget.now.scale.scale.x;
                if (Vector3.Distance(ai.lockTarget.now.position.position, ai.position.position) > ai.aIConfigure.area + lockTankScale * 2)
                {
                    ai.RemoveLockTarget();
                }
            }
            //会过草
            if (ai.hasLockTarget)
            {
                // The scan's grass visibility rule, applied to the locked target.
                if (ai.inGrass.id != 0)
                {
                    if(ai.lockTarget.now.inGrass.id != 0 && ai.lockTarget.now.inGrass.id != ai.inGrass.id)
                    {
                        if (!ai.hasRenderTime || ai.renderTime.renderers.id != ai.lockTarget.now.iD.ID || !ai.renderTime.renderers.isRenderer)
                        {
                            ai.RemoveLockTarget();
                        }
                    }
                }
                else if (ai.lockTarget.now.inGrass.id != 0)
                {
                    if (!ai.hasRenderTime || ai.renderTime.renderers.id != ai.lockTarget.now.iD.ID || !ai.renderTime.renderers.isRenderer)
                    {
                        ai.RemoveLockTarget();
                    }
                }
            }
        }
    }



    /// <summary>
    /// 逃离的位置
    /// </summary>
    private Vector3 getEscapePosition(Vector3 targetT, Vector3 myT)
    {
        // The vector points from the threat to the AI and is lengthened when short. A threat 1.5
        // away gives a point 4.5 beyond the AI; 0.5 away gives 2.5; 4 away is unscaled, giving 4.
        // If the positions are equal, the result is the AI's own position.
        Vector3 position = myT - targetT;
        //最近的情况
        if (position.magnitude < 1f)
        {
            position = position * 5;
        }
        else if (position.magnitude < 2)
        {
            position = position * 3;
        }
        else if (position.magnitude < 3)
        {
            position = position * 2;
        }
        return myT + position;
    }


    //战斗指数,
    private float ThinkAttack(GameEntity ai, GameEntity other)
    {
        // Score = 1 - distance/area + (own health - other health)/own health + level difference.
        // Closer, weaker and lower-level enemies score higher, and one level of difference weighs
        // as much as the full range of the distance term.
        return 1 - (Vector3.Distance(ai.position.position, other.position.position)) / ai.aIConfigure.area + (ai.currentHealth.currentHealth-other.currentHealth.currentHealth)/ (ai.currentHealth.currentHealth) + (ai.level.Level-other.level.Level);
    }

    private bool hasObstacle(Vector3 myPoint,Vector3 targetPoint)
    {
        // Both points are lowered to y 0.1 so the ray runs near the ground. Any SceneMask hit
        // along the full distance counts as blocked.
        myPoint.y = 0.1f;
        targetPoint.y = 0.1f;
        return Physics.Raycast(myPoint, targetPoint - myPoint, Vector3.Distance(myPoint, targetPoint), LayerCtrl.instance.SceneMask);
    }

    /// <summary>
    /// Locks an enemy only after it has stayed the candidate for delayedLockTime, counted on scans
    /// that find it in shooting range with a clear line or with through set. Example: with
    /// delayedLockTime 15 and tick 5, the first scan records the ID with 15, the next three reach
    /// 10, 5 and 0, and the fifth calls ReplaceLockTarget.
    /// </summary>
    private void delayedLockTargetTime(GameEntity ai, GameEntity item)
    {
        //对方隐身
        if(item.hasBattlePetrifaction)
        {
            return;
        }

        //在射程范围内
        if (ai.shootRange.shootRange >= Vector3.Distance(ai.position.position, item.position.position))
        {
            //面对刺或者没有障碍物
            if (ai.through.through || !hasObstacle(ai.position.position, item.position.position))
            {
                // Once the countdown is done, ReplaceLockTarget is called again on each later
                // qualifying scan of the same enemy.
                if (ai.aIConfigure.lockTargetID == item.iD.ID)
                {
                    if (ai.aIConfigure.currentDelayedLockTime <= 0)
                    {
                        ai.ReplaceLockTarget(item, item);
                    }
                    else
                    {
                        ai.aIConfigure.currentDelayedLockTime -= ai.aIConfigure.tick;
                    }
                }
                else
                {
                    // A new candidate is remembered and the countdown restarts; there is no lock
                    // on this scan.
                    ai.aIConfigure.lockTargetID = item.iD.ID;
                    ai.aIConfigure.currentDelayedLockTime = ai.aIConfigure.delayedLockTime;
                }
            }
        }
    }

    /// <summary>
    /// Same countdown pattern for escape, keyed by escapeID and dEscapeTime, but without the range,
    /// obstacle or petrifaction checks. After the countdown ends, the escape point is recomputed
    /// from the enemy's current transform on each scan.
    /// </summary>
    private void delayedEscapeTime(GameEntity ai, GameEntity item)
    {
        if(ai.aIConfigure.escapeID == item.iD.ID)
        {
            if(ai.aIConfigure.currentDEscapeTime <=0f)
            {
                ai.aITarget.targetT.position = getEscapePosition(item.gameObject.gameObject.transform.position, ai.gameObject.gameObject.transform.position);
            }
            else
            {
                ai.aIConfigure.currentDEscapeTime -= ai.aIConfigure.tick;
            }
        }
        else
        {
            ai.aIConfigure.escapeID = item.iD.ID;
            ai.aIConfigure.currentDEscapeTime = ai.aIConfigure.dEscapeTime;
        }
    }

    /// <summary>
    /// Two timers. currentDFollowTime delays the start, and currentFollowTime is held at 0 during
    /// that delay. Afterwards each scan adds tick to currentFollowTime while it is at most
    /// followTime, during which skills may fire. Example with dFollowTime 10, followTime 15, tick
    /// 5: scan 1 records the ID, scans 2 and 3 count the delay down, scans 4 to 7 are active, and
    /// scan 8 stops.
    /// </summary>
    private void delayedFollowTime(GameEntity ai, GameEntity item)
    {
        //对方隐身
        if (item.hasBattlePetrifaction)
        {
            return;
        }

        if (ai.aIConfigure.followID == item.iD.ID)
        {
            if (ai.aIConfigure.currentDFollowTime <= 0f)
            {
                if(ai.aIConfigure.currentFollowTime <= ai.aIConfigure.followTime)
                {
                    ai.aIConfigure.currentFollowTime += ai.aIConfigure.tick;

                    ai.aITarget.targetT.position = item.position.position;


                    if (ai.aIConfigure.useSkill)
                    {
                        // SpeedUp fires on every active follow scan.
                        if(ai.skillType.skill == SkillTypeEnum.SpeedUp)
                        {
                            //做冲撞加速时，如果是直接撞击，则加速，
                            ai.ReplaceSkillPutDown(SkillPutDownType.Up);
                        }
                        else if(ai.skillType.skill == SkillTypeEnum.Charge)
                        {
                            RaycastHit hitInfo;
                            // Charge fires only when the first tank or scene collider on the
                            // straight line to the target is the target itself.
                            if (Physics.Raycast(ai.position.position, item.position.position - ai.position.position, out hitInfo, Vector3.Distance(ai.position.position, item.position.position), LayerCtrl.instance.TankMask | LayerCtrl.instance.SceneMask))
                            {
                                if (hitInfo.collider.gameObject.HasEntity() && hitInfo.collider.gameObject.GetEntity().iD == item.iD)
                                {
                                    ai.ReplaceSkillPutDown(SkillPutDownType.Up);
                                }
                            }
                        }
                        else if(ai.skillType.skill == SkillTypeEnum.xuliFire)
                        {
                            // The return only leaves this method; the caller still sets the target
                            // position. xuliFire fires when the target's speed is 1 or less.
                            if (!item.hasCurrentSpeed)
                            {
                                return;
                            }
                            if (item.currentSpeed.currentSpeed <= 1)
                            {
                                ai.ReplaceSkillPutDown(SkillPutDownType.Up);
                            }
                        }
                    }
                }

            }
            else
            {
                ai.aIConfigure.currentDFollowTime -= ai.aIConfigure.tick;
                ai.aIConfigure.currentFollowTime = 0;
            }
        }
        else
        {
            ai.aIConfigure.followID = item.iD.ID;
            ai.aIConfigure.currentDFollowTime = ai.aIConfigure.dFollowTime;
        }
    }

    /// <summary>
    /// Sets all three candidate IDs to -1 and rearms the lock delay. An enemy seen later with a
    /// different ID is recorded as a new candidate; the escape and follow delays are rearmed at
    /// that point.
    /// </summary>
    private void resetDelayedLockTarget(GameEntity ai)
    {
        ai.aIConfigure.lockTargetID = -1;
        ai.aIConfigure.currentDelayedLockTime = ai.aIConfigure.delayedLockTime;

        ai.aIConfigure.followID = -1;
        ai.aIConfigure.escapeID = -1;
    }

    /// <summary>
    /// Returns a point around the player's tank on the XZ plane, at the tank's height.
    /// insideUnitCircle has length at most 1 and is scaled by a value from 12 to 35, so the
    /// distance from the tank ranges from 0 up to 35.
    /// </summary>
    private Vector3 getRandomPosition(GameEntity myTank)
    {
        randomVector3 = Vector3.zero;
        randomVector2 = Random.insideUnitCircle;
        randomValue = Random.Range(12f, 35f);
        randomVector3.x = (myTank.position.position.x + randomValue * randomVector2.x);
        randomVector3.y = (myTank.position.position.y);
        randomVector3.z = (myTank.position.position.z + randomValue * randomVector2.y);
        return randomVector3;
    }


    /// <summary>
    /// MidLevel only. Unless the AI is already inNextSafeArea, any battle entity whose holdOnTime
    /// is below aIConfigure.X sends it toward a random point near willPoint and sets AIBattleType
    /// to gotoSafeArea. Because it runs last in a scan, this overrides the actionType and target
    /// set by the enemy and pickup logic.
    /// </summary>
    private void AIInBattle(GameEntity ai)
    {
        if (GlobalPersistanceData.CurrentGameMode != GlobalPersistanceData.GameMode.MidLevel)
        {
            return;
        }
        foreach (var item in battleGroup.GetEntities())
        {
            if (ai.aIStatusInBattle.value != AIStatusInBattle.inNextSafeArea
                && item.battleComfigure.holdOnTime < ai.aIConfigure.X)
            {
                ai.ReplaceAIActionType(AIActionType.gotoRandomPosition);
                ai.ReplaceAIBattleType(AIBattleType.gotoSafeArea);
                ai.aITarget.targetT.position = getNextBattlePosition(ai, item.battleValue.willPoint);
            }
        }
    }

    /// <summary>
    /// AI持续判断状态
    /// </summary>
    private void setBattleAIStatus(GameEntity ai)
    {
        if (GlobalPersistanceData.CurrentGameMode != GlobalPersistanceData.GameMode.MidLevel)
        {
            return;
        }
        foreach (var item in battleGroup.GetEntities())
        {
            // The same length serves as the radius of both the current circle (point) and the next
            // one (willPoint). Outside the current circle gives outSafeArea; inside it but outside
            // the next gives inSafeArea; inside both gives inNextSafeArea. With several battle
            // entities, the last one decides.
            if (Vector3.Distance(ai.position.position, item.battleValue.point) >= item.battleValue.length)
            {
                ai.ReplaceAIStatusInBattle(AIStatusInBattle.outSafeArea);
            }
            else if(Vector3.Distance(ai.position.position, item.battleValue.willPoint) >= item.battleValue.length)
            {
                ai.ReplaceAIStatusInBattle(AIStatusInBattle.inSafeArea);
            }
            else
            {
                ai.ReplaceAIStatusInBattle(AIStatusInBattle.inNextSafeArea);
            }
        }
    }

    /// <summary>
    /// Random point on the XZ plane within aIConfigure.Y of point, keeping point's height. The
    /// unit-circle vector has length at most 1, so the offset never exceeds Y.
    /// </summary>
    private Vector3 getNextBattlePosition(GameEntity ai, Vector3 point)
    {
        Vector2 randomVector2 = Random.insideUnitCircle;
        Vector3 randomVector3;
        randomVector3.x = randomVector2.x;
        randomVector3.z = randomVector2.y;
        randomVector3.y = 0;
        float randomLength = Random.Range(0.0f, ai.aIConfigure.Y);
        Vector3 returnPosition = point + randomVector3 * randomLength;
        return returnPosition;
    }
}
