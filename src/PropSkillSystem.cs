using System.Collections.Generic;
using Entitas;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 道具技能: runs the props a tank has used (AIUpdateSystem turns them on).
/// Health: the tank gets addHealth once. Grass: a grass patch ("GrassPropModleSkill", GrassCtrl)
/// grows at the tank for holdOnTime frames. Mine: one mine ("Mine", MineCtrl) is laid at the tank
/// with the tank's id, lasting HoldOnTime frames, each use lays one until count runs out.
/// Brambles and more attack: on for holdOnTime frames, then removed (TankCtrl hides their buffs).
/// Grass patches and mines count their HoldOnTime down and go when it runs out. A tank standing in
/// spikeweed (SpikeweedCtrl) loses hurt on entering and each second it stays.
/// </summary>
public class PropSkillSystem : IExecuteSystem
{
    readonly GameContext gamectx;
    IGroup<GameEntity> tanks;
    IGroup<GameEntity> timeds;
    int grassID = 10000;

    public PropSkillSystem(Contexts ctx)
    {
        gamectx = ctx.game;
        tanks = gamectx.GetGroup(GameMatcher.Tank);
        timeds = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.HoldOnTime, GameMatcher.GameObject));
    }

    public void Execute()
    {
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (!tank.hasGameObject)
            {
                continue;
            }
            if (tank.hasHealthPropSkill && tank.healthPropSkill.isOn)
            {
                addHealth(tank, tank.healthPropSkill.addHealth, UpdateHealthType.healthProp);
                tank.ReplaceHealthPropSkill(false, tank.healthPropSkill.addHealth);
            }
            if (tank.hasGrassPropSkill && tank.grassPropSkill.isOn)
            {
                creatGrass(tank);
                tank.ReplaceGrassPropSkill(false, tank.grassPropSkill.holdOnTime);
            }
            if (tank.hasMinePropSkill && tank.minePropSkill.isOn)
            {
                creatMine(tank);
                if (tank.minePropSkill.count > 1)
                {
                    tank.ReplaceMinePropSkill(false, tank.minePropSkill.count - 1, tank.minePropSkill.HoldOnTime, tank.minePropSkill.r, tank.minePropSkill.hurt);
                }
                else
                {
                    tank.RemoveMinePropSkill();
                }
            }
            if (tank.hasBramblesPropSkill)
            {
                if (tank.bramblesPropSkill.holdOnTime > 0)
                {
                    tank.ReplaceBramblesPropSkill(tank.bramblesPropSkill.isOn, tank.bramblesPropSkill.holdOnTime - 1, tank.bramblesPropSkill.x, tank.bramblesPropSkill.z);
                }
                else
                {
                    tank.RemoveBramblesPropSkill();
                }
            }
            if (tank.hasMoreAttackPropSkill)
            {
                if (tank.moreAttackPropSkill.holdOnTime > 0)
                {
                    tank.ReplaceMoreAttackPropSkill(tank.moreAttackPropSkill.isOn, tank.moreAttackPropSkill.holdOnTime - 1, tank.moreAttackPropSkill.attackSpeed);
                }
                else
                {
                    tank.RemoveMoreAttackPropSkill();
                }
            }
            if (tank.hasSpikeweed)
            {
                if (tank.spikeweed.count % FPSCtrl.FPS == 1 && !tank.isInvincible)
                {
                    addHealth(tank, -tank.spikeweed.hurt, UpdateHealthType.spikeweed);
                }
                tank.ReplaceSpikeweed(tank.spikeweed.hurt, tank.spikeweed.count + 1);
            }
        }
        foreach (GameEntity e in timeds.GetEntities())
        {
            // an air drop's HoldOnTime is its prop's time once picked up, not its time on the ground
            if (e.isDestroy || e.isBattleAirdrop)
            {
                continue;
            }
            if (e.holdOnTime.value > 0)
            {
                e.ReplaceHoldOnTime(e.holdOnTime.value - 1);
            }
            else
            {
                e.isDestroy = true;
            }
        }
    }

    void addHealth(GameEntity tank, float health, UpdateHealthType type)
    {
        HitSystem.UpdateHealth(tank, 0, health, type);
    }

    void creatGrass(GameEntity tank)
    {
        grassID++;
        GrassObject.instance.grassIDs.Add(grassID);
        GameEntity grass = gamectx.CreateEntity();
        grass.isGrassP = true;
        grass.AddInGrass(grassID);
        grass.AddHoldOnTime(tank.grassPropSkill.holdOnTime);
        Transform view = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>("GrassPropModleSkill"), tank.position.position, Quaternion.identity);
        view.GetComponent<GrassCtrl>().SetId(grassID);
        view.gameObject.LinkEntity(grass);
        grass.AddGameObject(view.gameObject);
        grass.isPoolManager = true;
    }

    void creatMine(GameEntity tank)
    {
        GameEntity mine = gamectx.CreateEntity();
        mine.AddID(tank.iD.ID);
        mine.AddName(tank.name.name);
        mine.AddPosition(tank.position.position);
        mine.AddMineValue(tank.minePropSkill.hurt, tank.minePropSkill.r);
        mine.AddHoldOnTime(tank.minePropSkill.HoldOnTime);
        Transform view = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>("Mine"), tank.position.position, Quaternion.identity);
        view.gameObject.LinkEntity(mine);
        mine.AddGameObject(view.gameObject);
        mine.isPoolManager = true;
    }
}
