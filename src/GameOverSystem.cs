/*
 * Ends a match for the local player. A GameOver entity that also has Score, created by
 * HealthSystem when the player's tank dies, is collected here. The system hides the in-game
 * canvas, works out a rank according to the current game mode and shows the game-over UI with
 * score, level, coin reward, name and rank. The request entity is then destroyed. Ranking uses the
 * live Tank group, either by counting living tanks or by sorting tanks by score. The Name on the
 * request entity is the killer's name, or "Trap" when there was no killer.
 */
using System.Collections.Generic;
using Entitas;
using System.Linq;

[Game]
public class GameOverComponent : IComponent { }

[Game]
public class ReviveInPropComponent : IComponent { }

[Game]
public class ReviveStatusInPropComponent : IComponent
{
    public bool value;
}

public class GameOverSystem : ReactiveSystem<GameEntity> {
    private IGroup<GameEntity> tanks;
    private Dictionary<int, float> rankDic;
    private Dictionary<int, float> _rankDic;
    private int rank;
    private int index;

    public GameOverSystem(Contexts ctx) : base(ctx.game)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            GameCanvasGroupCtrl.instance.Hide();
            // The rank stays 0 for any mode not listed below.
            int RankUI = 0;
            // Rank source depends on mode: MidLevel uses the count of living tanks plus one,
            // HighLevel uses the score order, and Endless uses the chart ranking.
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                // getMyIndex counts the tanks still alive. For example, 4 living tanks show as
                // rank 5.
                RankUI = getMyIndex() + 1;
            }
            else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
            {
                RankUI = getMyRank();
            }
            else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless)
            {
                RankUI = ChartCtrl.MyRanking;
            }

            if (!MainMenuUICtrl.isThirdModle)
            {
                // The third UI argument is always 0 here.
                GameOverUIController.ShowGameOverUI(entity.score.score, entity.level.Level, 0, getCoin(entity.score.score, entity.level.Level), entity.name.name, RankUI);
            }
            else
            {
                // In this branch the rank shown is the total number of Tank entities. This local
                // variable hides the field of the same name.
                int index = tanks.count;
                GameOverUIController.ShowGameOverUI(entity.score.score, entity.level.Level, 0, getCoin(entity.score.score, entity.level.Level), entity.name.name, index);
            }
            // The request entity is destroyed after showing the UI, so the screen appears once per
            // GameOver entity.
            entity.isDestroy = true;
        }
    }
    /// <summary>
    /// Builds a map from ID to score for every tank that has a score. Other tanks get +0.5, so on
    /// equal scores they rank above the player. The map is then sorted by descending value, and the
    /// return value is the player's 1-based position. Example: player 3, others 3 and 1 gives 3.5,
    /// 3, 1, so the player is rank 2. If the player's ID is absent, the result equals the number of
    /// entries.
    /// </summary>
    private int getMyRank()
    {
        rank = 0;
        if (rankDic == null)
        {
            rankDic = new Dictionary<int, float>();
        }
        else
        {
            rankDic.Clear();
        }
        if (_rankDic == null)
        {
            _rankDic = new Dictionary<int, float>();
        }
        else
        {
            _rankDic.Clear();
        }

        foreach (GameEntity entity in tanks.GetEntities())
        {
            if (entity.hasScore)
            {
                // When two tanks share an ID, only the first one found is kept.
                if (!rankDic.ContainsKey(entity.iD.ID))
                {
                    if (entity.iD.ID == MyInfoData.ID)
                    {
                        rankDic.Add(entity.iD.ID, entity.score.score);
                    }
                    else
                    {
                        rankDic.Add(entity.iD.ID, entity.score.score + 0.5f);
                    }
                }
            }
        }
        // The sorted pairs replace the dictionary that was cleared above with a newly built one.
        _rankDic = rankDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
        foreach (var rs in _rankDic)
        {
            rank++;
            if (rs.Key == MyInfoData.ID)
            {
                break;
            }

        }
        return rank;
    }
    private int getMyIndex()
    {
        index = 0;
        // Every Tank entity must have NoHealth, because it is read without a presence check.
        foreach (GameEntity entity in tanks.GetEntities())
        {
            if (entity.noHealth.noHealth == false)
            {
                index++;
            }
        }
        return index;
    }
    protected override bool Filter(GameEntity entity)
    {
        return entity.isGameOver;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        // Score is required so that getCoin and the UI can read it without checks.
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.GameOver,GameMatcher.Score));
    }
    /// <summary>
    /// Coins are the configured per-kill coin for this kill count times the kill count, plus level
    /// times the level bonus. Example: coin "2", 5 kills, level 3, bonus "10" gives 2×5 + 3×10 =
    /// 40. Config strings that are not valid integers make int.Parse throw.
    /// </summary>
    int getCoin(int killCount, int level)
    {
        return int.Parse(MyInfoData.getGameOverKillBonusConfigure(killCount).coin) * killCount + level * int.Parse(MyInfoData.getGameOverLevelBonusConfigure().a);
    }
}
