/*
 * Runs the shrinking gas zone and the timed air drops for the MidLevel game mode, and does nothing
 * in any other mode. Setup comes from Initialize, or from a tank-rebuild event carrying true. It
 * creates one gas entity loaded with stage 1 of the battle configuration and one air-drop
 * controller loaded from air-drop configuration "1". Each Execute counts down the controller and
 * spawns prop entities, hurts living tanks outside the gas sphere once every FPSCtrl.FPS frames,
 * and steps the gas through a wait, shrink and next-stage cycle driven by the configure
 * component's type field. Stage timings are turned into frame counts when loaded, so each is
 * decremented once per Execute.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class BattleSystem : IExecuteSystem, IInitializeSystem
{
    readonly IGroup<GameEntity> battleGroup;
    readonly IGroup<GameEntity> playerGroup;

    readonly IGroup<GameEntity> airDropCtrlGroup;
    /// <summary>
    /// Groups are live views, so the drop count read in the spawn loop includes drops created
    /// earlier in the same loop, as soon as their flag is set.
    /// </summary>
    readonly IGroup<GameEntity> airDropGroup;

    bool isBattle = false;

    /// <summary>
    /// Reassigned before every use, either to a tank's existing update-health list or to a new
    /// list.
    /// </summary>
    List<UpdateHealthObject> list = new List<UpdateHealthObject>();
    BattleConfigure battleConfig;
    BattleAirdropConfigure airdropConfig;

    /// <summary>
    /// Damage frame counter, incremented once per gas entity per Execute and reset at FPSCtrl.FPS.
    /// </summary>
    int time;
    /// <summary>
    /// Per-frame shrink step, plus the radius and centres cached when a gas entity enters the
    /// shrink phase; that phase reads and advances these fields rather than the entity's own
    /// values, then writes them back.
    /// </summary>
    float speed;

    Vector3 point;
    Vector3 willPoint;
    float length;
    float willLength;
    Collider[] colls;
    bool istrue;

    /// <summary>
    /// Spawn-loop counter compared with the controller's create count; id holds the random prop
    /// kind of the drop being made.
    /// </summary>
    int count;
    int id;

    /// <summary>
    /// Collects the gas, tank, controller and drop groups once and subscribes to the tank-rebuild
    /// event.
    /// </summary>
    public BattleSystem(Contexts ctx)
    {
        battleGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Battle));
        playerGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID));

        airDropCtrlGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.BattleAirDropctrl));
        airDropGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.BattleAirdrop));
        GameEvent.evtGameRebuildTank.AddListener(resetBattle);
    }

    public void Initialize()
    {
        resetgas();
    }

    /// <summary>
    /// Only a true argument re-runs the gas and air-drop setup.
    /// </summary>
    void resetBattle(bool istrue) {
        if (istrue) {
            resetgas();
        }
    }

    /// <summary>
    /// Builds the gas entity first through addData, then the controller from air-drop configuration
    /// "1"; int.Parse throws on a non-numeric configuration string.
    /// </summary>
    void resetgas() {
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
        {
            GameEntity entity = Contexts.sharedInstance.game.CreateEntity();
            entity.isBattle = true;
            addData(entity);

            airdropConfig = MyInfoData.getBattleAirdropConfigure("1");

            // CoolDown and CurrentCoolDown both start at the refresh time, so the first wave waits
            // a full interval.
            GameEntity airDropCtrl = Contexts.sharedInstance.game.CreateEntity();
            airDropCtrl.isBattleAirDropctrl = true;
            airDropCtrl.AddCoolDown(int.Parse(airdropConfig.refreshTime));
            airDropCtrl.AddCurrentCoolDown(int.Parse(airdropConfig.refreshTime));
            airDropCtrl.AddCreateCount(int.Parse(airdropConfig.refreshCount));
            airDropCtrl.AddMMaxCount(int.Parse(airdropConfig.maxCount));
        }
    }

    public void Execute()
    {

        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
        {
            // Each controller counts down one frame per Execute; at zero or below it reloads from
            // CoolDown and spawns a wave.
            foreach (GameEntity ctrl in airDropCtrlGroup.GetEntities())
            {
                ctrl.currentCoolDown.currentTick--;
                if (ctrl.currentCoolDown.currentTick <= 0)
                {
                    ctrl.currentCoolDown.currentTick = ctrl.coolDown.tick;
                    // The counter rises before the check, so a create count of 3 makes drops at
                    // counts 1 and 2 and stops at 3. A wave therefore has at most two drops, and
                    // fewer if the live-drop cap is reached first.
                    count = 0;
                    while (airDropGroup.GetEntities().Length <ctrl.mMaxCount.max)
                    {
                        count++;
                        if (count >= ctrl.createCount.count)
                        {
                            break;
                        }
                        // Random.Range(0, 1000) returns 0 to 999, so id lands in 1 to 8; for
                        // example 573 % 8 = 5 gives id 6, a grass prop.
                        id = UnityEngine.Random.Range(0, 1000) % 8 + 1;
                        GameEntity go = Contexts.sharedInstance.game.CreateEntity();
                        go.isBattleAirdrop = true;
                        // Cleared so CleanGameObjectSystem takes its Object.Destroy branch for
                        // this drop rather than despawning it to pool "p".
                        go.isPoolManager = false;

                        go.AddBattleShowAirDrop(true);

                        // The drop is placed around the gas centre, with twice the current radius
                        // passed for both extents. CreateBattleAirViewDropSystem matches as soon
                        // as Position is added. CreateBattleAirDropPropViewSystem matches only
                        // once the prop type below is also present.
                        foreach (GameEntity battle in battleGroup.GetEntities())
                        {
                            go.AddPosition(RangomPosition.getRandomPosition(battle.battleValue.length * 2, battle.battleValue.length * 2, 2, 7, battle.battleValue.point));
                        }

                        // Each kind records its BattlePropType and an active-skill flag, then
                        // copies its own value fields from its configuration; bool.Parse and
                        // float.Parse throw on unparsable strings.
                        if (id == 1)
                        {
                            go.AddBattlePropType(BattlePropType.throungh);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleThrounghConfigure().ActiveSkill));
                        }
                        else if (id == 2)
                        {
                            go.AddBattlePropType(BattlePropType.rebound);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleReboundConfigure().ActiveSkill));
                        }
                        else if (id == 3)
                        {
                            go.AddBattlePropType(BattlePropType.view);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleViewConfigure().ActiveSkill));
                            go.AddBattleView(float.Parse(MyInfoData.getBattleViewConfigure().view));
                        }
                        else if (id == 4)
                        {
                            go.AddBattlePropType(BattlePropType.shootRange);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleShootRangeConfigure().ActiveSkill));
                            go.AddShootRange(float.Parse(MyInfoData.getBattleShootRangeConfigure().shootRange));
                        }
                        else if (id == 5)
                        {
                            go.AddBattlePropType(BattlePropType.bulletSpeed);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleBulletSpeedConfigure().ActiveSkill));
                            go.AddShellSpeed(float.Parse(MyInfoData.getBattleBulletSpeedConfigure().bulletSpeed));
                        }
                        else if (id == 6)
                        {
                            go.AddBattlePropType(BattlePropType.grass);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleGrassConfigure().ActiveSkill));
                            go.AddHoldOnTime(float.Parse(MyInfoData.getBattleGrassConfigure().HoldOnTime));
                        }
                        else if (id == 7)
                        {
                            go.AddBattlePropType(BattlePropType.blood);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleBloodConfigure().ActiveSkill));
                            go.AddHealth(float.Parse(MyInfoData.getBattleBloodConfigure().AddHealth));
                        }
                        else if (id == 8)
                        {
                            go.AddBattlePropType(BattlePropType.moreAttack);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattleMoreAttackConfigure().ActiveSkill));
                            go.AddAttackSpeed(float.Parse(MyInfoData.getBattleMoreAttackConfigure().AttackSpeed));
                            go.AddHoldOnTime(float.Parse(MyInfoData.getBattleMoreAttackConfigure().HoldOnTime));
                        }
                        else if (id == 9)
                        {
                            go.AddBattlePropType(BattlePropType.petrifaction);
                            go.AddBattleActiveSkill(bool.Parse(MyInfoData.getBattlePetrifactionConfigure().ActiveSkill));
                            go.AddHoldOnTime(float.Parse(MyInfoData.getBattlePetrifactionConfigure().HoldOnTime));
                        }
                    }
                }
            }
        
            // On each damage tick, the tanks on TankMask whose colliders overlap the sphere of the
            // current gas radius are collected.
            foreach (GameEntity battle in battleGroup.GetEntities())
            {
                time++;
                if (time >= FPSCtrl.FPS)
                {
                    time = 0;
                    colls = Physics.OverlapSphere(battle.battleValue.point, battle.battleValue.length, LayerCtrl.instance.TankMask);

                    foreach (GameEntity player in playerGroup.GetEntities())
                    {
                        // Tanks flagged as having no health get no gas damage.
                        if (player.noHealth.noHealth)
                        {
                            continue;
                        }
                        istrue = false;
                        // A tank counts as inside when any overlapping collider's linked entity
                        // has its ID; colliders whose GameObject has no linked entity are ignored.
                        for (int i = 0; i < colls.Length; i++)
                        {
                            if (colls[i].gameObject.HasEntity() && colls[i].gameObject.GetEntity().iD.ID == player.iD.ID)
                            {
                                istrue = true;
                            }
                        }
                        if (!istrue)
                        {
                            // The entry is appended to the tank's existing update-health list when
                            // there is one, so entries already queued stay; otherwise a new list
                            // is used. ReplaceUpdateHealth then republishes the list. Example:
                            // hurt 5 adds an entry of -5 with attacker ID 0.
                            if (player.hasUpdateHealth)
                            {
                                if (player.updateHealth.updateHealthList != null)
                                {
                                    list = player.updateHealth.updateHealthList;
                                }
                                else
                                {
                                    list = new List<UpdateHealthObject>();
                                }
                            }
                            else
                            {
                                list = new List<UpdateHealthObject>();
                            }
                            UpdateHealthObject health = new UpdateHealthObject();
                            health.attackID = 0;
                            health.updateType = UpdateHealthType.attackByBattleGas;
                            health.health = -battle.battleComfigure.hurt;
                            list.Add(health);
                            player.ReplaceUpdateHealth(list);
                        }
                    }
                }

                // In phase 1, holdOnTime loses one frame through ReplaceBattleComfigure. Once the
                // remaining hold reaches callTime, the call-time flag is raised once. Once it
                // reaches buildSafeAreaTimep, the next circle is chosen once, guarded by already.
                if (battle.battleComfigure.type == 1)
                {
                    if (battle.battleComfigure.holdOnTime > 0)
                    {
                        battle.ReplaceBattleComfigure(battle.battleComfigure.index, battle.battleComfigure.length, battle.battleComfigure.moveTime, battle.battleComfigure.holdOnTime - 1, battle.battleComfigure.hurt, battle.battleComfigure.callTime, battle.battleComfigure.buildSafeAreaTimep, battle.battleComfigure.type);

                        if (battle.battleComfigure.holdOnTime <= battle.battleComfigure.callTime && !battle.battleCallTime.value)
                        {
                            battle.ReplaceBattleCallTime(true);
                        }
                        if (battle.battleComfigure.holdOnTime <= battle.battleComfigure.buildSafeAreaTimep && !battle.battleValue.already)
                        {
                            setNextLength(battle);
                        }
                    }
                    else
                    {
                        // Type is written straight onto the component, without a Replace. The step
                        // spreads the radius gap over moveTime frames: radius 100, next radius 40
                        // and 600 frames give 0.1 per frame. Current and target circles are cached
                        // for phase 2.
                        battle.battleComfigure.type = 2;

                        speed = (battle.battleValue.length - battle.battleValue.willLength) / battle.battleComfigure.moveTime;

                        length = battle.battleValue.length;
                        willLength = battle.battleValue.willLength;

                        point = battle.battleValue.point;
                        willPoint = battle.battleValue.willPoint;
                    }
                }
                else if (battle.battleComfigure.type == 2)
                {
                    // While the next circle still fits inside the shrunk one, only the radius
                    // shrinks. After that the centre moves toward the target by the same step, and
                    // a step larger than the remaining radius gap or distance snaps to the target.
                    // Example, step 10, radius 100 to 40, centres 30 apart: radii 90, 80 and 70 in
                    // place, then 60, 50 and 40 with the centre moving 10 each frame, then a snap
                    // once the distance is 0.
                    if (battle.battleComfigure.moveTime > 0)
                    {
                        battle.battleComfigure.moveTime--;

                        if ((length - speed >= willLength + Vector3.Distance(point, willPoint)))
                        {
                            length -= speed;
                        }
                        else if ((speed > (length - willLength)) || (speed > Vector3.Distance(point, willPoint)))
                        {
                            point = willPoint;
                            length = willLength;
                        }
                        else
                        {
                            point += (willPoint - point).normalized * speed;
                            length -= speed;
                        }
                        // already is kept, and the cached centre and radius are written back every
                        // frame.
                        battle.ReplaceBattleValue(battle.battleValue.already, point, willPoint, length, willLength);
                    }
                    else
                    {
                        // When moveTime runs out, the zone stays wherever the last step left it
                        // and phase 3 starts.
                        battle.battleComfigure.type = 3;
                    }
                }
                else if (battle.battleComfigure.type == 3)
                {
                    // The stage index is advanced in place and that stage is loaded, which returns
                    // type to 1; past the last stage nothing is loaded and the entity stays in
                    // phase 3.
                    battle.battleIndex.index++;
                    if (battle.battleIndex.index <= MyInfoData.getBattleLength())
                    {
                        setData(battle);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Loads stage 1 into a new gas entity, multiplying configured times by FPSCtrl.FPS to get
    /// frame counts. The first zone starts at radius 282.8 around the origin, with the stage length
    /// as its next radius, already false and the call-time flag cleared.
    /// </summary>
    void addData(GameEntity entity)
    {
        battleConfig = MyInfoData.getBattleConfigure(1);
        entity.AddBattleIndex(1);
        entity.AddBattleComfigure(int.Parse(battleConfig.index), float.Parse(battleConfig.length), float.Parse(battleConfig.moveTime) * FPSCtrl.FPS, float.Parse(battleConfig.holdOnTime) * FPSCtrl.FPS, float.Parse(battleConfig.hurt), float.Parse(battleConfig.callTime) * FPSCtrl.FPS, float.Parse(battleConfig.buildSelfAreaTime) * FPSCtrl.FPS, 1);
        entity.AddBattleValue(false, Vector3.zero, Vector3.zero, 282.8f, float.Parse(battleConfig.length));

        entity.AddBattleCallTime(false);
    }

    /// <summary>
    /// Reloads the configure component from the stage at battleIndex with type 1. It clears the
    /// call-time flag and resets already so a new circle gets chosen. Centre and radius carry over
    /// from the previous stage.
    /// </summary>
    void setData(GameEntity entity)
    {
        battleConfig = MyInfoData.getBattleConfigure(entity.battleIndex.index);
        entity.ReplaceBattleComfigure(int.Parse(battleConfig.index), float.Parse(battleConfig.length), float.Parse(battleConfig.moveTime) * FPSCtrl.FPS, float.Parse(battleConfig.holdOnTime) * FPSCtrl.FPS, float.Parse(battleConfig.hurt), float.Parse(battleConfig.callTime) * FPSCtrl.FPS, float.Parse(battleConfig.buildSelfAreaTime) * FPSCtrl.FPS, 1); 

        entity.ReplaceBattleCallTime(false);
        entity.battleValue.already = false;
    }

    /// <summary>
    /// Chooses the next centre inside the current circle: a random horizontal direction,
    /// normalized, times a random distance from 0 to current radius minus next radius. Distance
    /// plus next radius then does not exceed the current radius. A near-zero sample normalizes to
    /// zero and keeps the centre. Sets already so this runs once per stage.
    /// </summary>
    void setNextLength(GameEntity entity)
    {
        Vector2 temp = UnityEngine.Random.insideUnitCircle;

        Vector3 direction = Vector3.zero;
        direction.x = temp.x;
        direction.z = temp.y;
        direction.y = 0;

        direction = direction.normalized;
        direction.y = 0;

        float range = UnityEngine.Random.Range(0,entity.battleValue.length - entity.battleComfigure.length);

        Vector3 willPointTemp = entity.battleValue.point + direction * range;

        entity.ReplaceBattleValue(true,entity.battleValue.point, willPointTemp, entity.battleValue.length, entity.battleComfigure.length);

    }
}
