/*
 * Tracks the local player's kill streak. Initialize builds a table from streak level to time
 * window out of the double-kill configuration, and listens for game over, which resets the local
 * tank's streak to 0. When the local player's Score or ID is added or replaced with a nonzero
 * score, the streak climbs a level if the last kill was recent enough, and otherwise restarts at
 * 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Entitas;


public class DoubleKillSystem :ReactiveSystem<GameEntity>, IInitializeSystem
{
    GameContext gameContext;
    /// <summary>
    /// Streak level mapped to the largest TjTools.GetSeconds value allowed since the previous kill;
    /// levels 2 to 5 are looked up, and a missing key throws.
    /// </summary>
    Dictionary<int,int> killTimeDic;

    IGroup<GameEntity> tankGroup;

    public DoubleKillSystem(Contexts ctx) : base (ctx.game)
    {
        gameContext = ctx.game;
        tankGroup = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.ID));
    }

    public void Initialize()
    {
        Debug.Log("连续杀人初始化");
        killTimeDic = new Dictionary<int, int>();

        // A duplicated skillValue makes Add throw, and int.Parse throws on non-numeric entries.
        for (int i = 0; i < MyInfoData.getDoubleKillConfig().Length; i++)
        {
            killTimeDic.Add(int.Parse(MyInfoData.getDoubleKillConfig()[i].skillValue), int.Parse(MyInfoData.getDoubleKillConfig()[i].skillTime));
        }

        GameEvent.evtGameOver.AddListener(OnGameover);
    }

    /// <summary>
    /// Only the local player's tank is reset, and only if it has a DoubleKill component; the
    /// timestamp becomes now.
    /// </summary>
    void OnGameover(GameOverOperationType gameOverOperation) {
        foreach (var entity in tankGroup.GetEntities())
        {
            if (entity.iD.ID == MyInfoData.ID && entity.hasDoubleKill)
            {
                entity.ReplaceDoubleKill(0, DateTime.Now);
            }
        }
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            // A zero score, such as the one CleanGameObjectSystem writes when a tank is removed,
            // does not count as a kill.
            if (entity.score.score == 0)
            {//击杀内容为0；不参与此系统计算
                continue;
            }
            if (entity.iD.ID == MyInfoData.ID)
            {
                // The entity must carry DoubleKill. Level 0 becomes 1. Levels 1 to 4 advance only
                // if the time since the last kill is below the next level's window, else restart
                // at 1. Levels 5 and up keep rising with no time check. Example: with window[2] =
                // 10, kills 4 apart give 1 then 2, while 12 apart gives 1 again. Every case stamps
                // the current time.
                switch (entity.doubleKill.value)
                {
                    case 0:
                        entity.ReplaceDoubleKill(1, DateTime.Now);
                        break;
                    case 1:
                        if (Singleton<TjTools>.Instance.GetSeconds(entity.doubleKill.dateTime, DateTime.Now) < killTimeDic[2])
                        {
                            entity.ReplaceDoubleKill(2, DateTime.Now);
                        }
                        else
                        {
                            entity.ReplaceDoubleKill(1, DateTime.Now);
                        }
                        break;
                    case 2:
                        if (Singleton<TjTools>.Instance.GetSeconds(entity.doubleKill.dateTime, DateTime.Now) < killTimeDic[3])
                        {
                            entity.ReplaceDoubleKill(3, DateTime.Now);
                        }
                        else
                        {
                            entity.ReplaceDoubleKill(1, DateTime.Now);
                        }
                        break;
                    case 3:
                        if (Singleton<TjTools>.Instance.GetSeconds(entity.doubleKill.dateTime, DateTime.Now) < killTimeDic[4])
                        {
                            entity.ReplaceDoubleKill(4, DateTime.Now);
                        }
                        else
                        {
                            entity.ReplaceDoubleKill(1, DateTime.Now);
                        }
                        break;
                    case 4:
                        if (Singleton<TjTools>.Instance.GetSeconds(entity.doubleKill.dateTime, DateTime.Now) < killTimeDic[5])
                        {
                            entity.ReplaceDoubleKill(5, DateTime.Now);
                        }
                        else
                        {
                            entity.ReplaceDoubleKill(1, DateTime.Now);
                        }
                        break;
                    default:
                        entity.ReplaceDoubleKill(entity.doubleKill.value + 1, DateTime.Now);
                        break;
                }
            }
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        // Keeps only the local player's entity; entities without an ID are dropped before ID is
        // read.
        return entity.hasID&&entity.iD.ID == MyInfoData.ID;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Score,GameMatcher.ID));
    }
}
