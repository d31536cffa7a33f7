/*
 * Tracks daily task progress and reward state for the player. Init either restores the saved task
 * picks, counters and reward state through ES2, or, on a new day or when nothing is saved, starts
 * fresh with five distinct tasks drawn at random from the configured pool. Counters rise through
 * Entitas group callbacks for the player's tank and through public setters, and each setter passes
 * its running total to OnTaskUpdate under a fixed task id. OnTaskUpdate turns the total into a
 * level from 0 to 3, and whenever that level rises it fires taskUpdateEvent and marks the task
 * unclaimed. Init must run before any update, since it creates the collections, and OnCloseGame
 * writes everything back.
 */
using System.Collections.Generic;
using System;
using Entitas;
using UnityEngine;

/// <summary>
/// 任务管理类
/// </summary>
public class TaskMgr : Singleton<TaskMgr>
{
    TaskMgr()
    {

    }

    #region 成员变量

    #region 存储类型
    /// <summary>
    /// Init reads and OnCloseGame writes each field under its key here, so renaming a key leaves
    /// earlier saved data unread.
    /// </summary>
    string taskInfoKey = "taskInfoKey";
    string killNumKey = "killNumTaskMgr";
    string gameLevelKey = "gameLevelTaskMgr";
    string tankModlekey = "tankModleTaskMgr";
    string killTragetTankNumKey = "killTragetTankNumTaskMgr";
    string playTimesKey = "playTimesTaskMgr";
    string upgradeTimesKey = "upgradeTimesTaskMgr";
    string attackTimesKey = "attackTimesTaskMgr";
    string watchadTimesKey = "watchadTimesTaskMgr";
    string demoPlayTimesKey = "demoPlayTimesTaskMgr";
    string unGetStateLisKey = "unGetStateLisTaskMgr";
    string taskIdKey = "taskIdTaskMgr";
    string taskStateKey = "taskStateTaskMgr";

    /// <summary>
    /// 一天内五个任务
    /// </summary>
    TaskConfig[] _taskInfo;

    public int killNum = 0;
    public int gameLevel = 0;
    public string tankModle = string.Empty;
    public int killTragetTankNum = 0;

    public int playTimes = 0;
    public int upgradeTimes = 0;
    public int attackTimes = 0;
    public int watchadTimes = 0;
    public int demoPlayTimes = 0;

    /// <summary>
    /// Maps a task id to the highest level it has reached (1 to 3); an id with no entry has reached
    /// no level yet.
    /// </summary>
    Dictionary<int, int> taskState;
    /// <summary>
    /// Ids of tasks that reached a level not yet claimed; AddUnGetTask and RemoveUnGetTask change
    /// it and raise onTaskUnGetEvent.
    /// </summary>
    public List<int> unGetStateLis;
    /// <summary>
    /// Indices into MyInfoData.getTaskConfig for today's picked tasks; OnTaskUpdate ignores any id
    /// not listed here.
    /// </summary>
    List<int> taskIdLis;
    #endregion

    /// <summary>
    /// 一天内五个任务
    /// </summary>
    public TaskConfig[] taskInfo
    {
        get
        {
            return _taskInfo;
        }
    }

    TotalTaskConfig _totlTaskConfig;
    /// <summary>
    /// 本周挑战任务配置
    /// </summary>
    public TotalTaskConfig totlTaskConfig
    {
        get
        {
            return _totlTaskConfig;
        }
    }
    #endregion

    #region 方法
    public void Init()
    {

        #region 初始化任务
        // Each of these three collections starts empty on a new day or when no save exists, and is
        // loaded otherwise.
        if (GameAnalysticCtrl.Instance.isSecondDay || !ES2.Exists(taskStateKey))
        {
            taskState = new Dictionary<int, int>();
        }
        else
        {
            taskState = ES2.LoadDictionary<int, int>(taskStateKey);
        }
        if (GameAnalysticCtrl.Instance.isSecondDay || !ES2.Exists(taskIdKey))
        {
            taskIdLis = new List<int>();
        }
        else
        {
            taskIdLis = ES2.LoadList<int>(taskIdKey);
        }
        if (GameAnalysticCtrl.Instance.isSecondDay || !ES2.Exists(unGetStateLisKey))
        {
            unGetStateLis = new List<int>();
        }
        else
        {
            unGetStateLis = ES2.LoadList<int>(unGetStateLisKey);
        }
        // DayOfWeek runs from 0 (Sunday) to 6, and Sunday is mapped to 7 so weekly configs are
        // keyed 1 to 7; Wednesday gives 3, Sunday gives 0 and then 7.
        DayOfWeek dayOfWeek = (DayOfWeek)DateTime.Now.DayOfWeek;
        int he = Convert.ToInt32(dayOfWeek);

        if (he != 0)
        {
            _totlTaskConfig = MyInfoData.getTotalTaskConfig(he);
        }
        else
        {
            _totlTaskConfig = MyInfoData.getTotalTaskConfig(7);
        }

        List<int> taskLis;
        System.Random random;
        int vv;

        if (GameAnalysticCtrl.Instance.isSecondDay || !ES2.Exists(taskInfoKey))
        {
            taskLis = new List<int>();
            _taskInfo = new TaskConfig[5];

            random = new System.Random();
            // Takes a random entry from the list of all indices and removes it, five times, so the
            // picks never repeat; the pool must hold at least five configs or indexing the emptied
            // list throws.
            for (int i = 0; i < MyInfoData.getTaskConfig().Length; i++)
            {
                taskLis.Add(i);
            }
            for (int i = 0; i < 5; i++)
            {
                vv = random.Next(0, taskLis.Count);
                taskIdLis.Add(taskLis[vv]);
                _taskInfo[i] = MyInfoData.getTaskConfig(taskLis[vv]);
                taskLis.RemoveAt(vv);
            }


            killNum = 0;
            gameLevel = 0;
            // The upper bound of Next is exclusive, so the target is "tank1" to "tank6";
            // OnTankDied compares it with the dead tank's prefab name.
            tankModle = "tank" + random.Next(1, 7);
            killTragetTankNum = 0;

            playTimes = 0;
            upgradeTimes = 0;
            attackTimes = 0;
            watchadTimes = 0;
            demoPlayTimes = 0;
        }
        else
        {
            _taskInfo = ES2.LoadArray<TaskConfig>(taskInfoKey);

            killNum = TjTools.Instance.LoadES2<int>(killNumKey, 0);
            gameLevel = TjTools.Instance.LoadES2<int>(gameLevelKey, 1);
            tankModle = TjTools.Instance.LoadES2<string>(tankModlekey, string.Empty);
            killTragetTankNum = TjTools.Instance.LoadES2<int>(killTragetTankNumKey, 0);

            playTimes = TjTools.Instance.LoadES2<int>(playTimesKey, 0);
            upgradeTimes = TjTools.Instance.LoadES2<int>(upgradeTimesKey, 0);
            attackTimes = TjTools.Instance.LoadES2<int>(attackTimesKey, 0);
            watchadTimes = TjTools.Instance.LoadES2<int>(watchadTimesKey, 0);
            demoPlayTimes = TjTools.Instance.LoadES2<int>(demoPlayTimesKey, 0);
        }


        #endregion

        // Each Init call adds these listeners again, so calling it twice doubles every callback.
        GameEvent.taskUpdateEvent.AddListener(OnTaskSuccess);
        GameContext gameContext = Contexts.sharedInstance.game;

        // OnEntityUpdated fires when a matching entity has a component replaced, so the handlers
        // react to changes and not to entities being added.
        gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth)).OnEntityUpdated += OnTankDied;
        gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level)).OnEntityUpdated += OnTankGameUpLevel;
        gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.FirePutDown)).OnEntityUpdated += OnAttacked;
    }



    /// <summary>
    /// TaskTipPage receives the task id and reached level under the keys "id" and "level".
    /// </summary>
    void OnTaskSuccess(int id, int level)
    {
        Dictionary<string, int> dict = new Dictionary<string, int>();
        dict.Add("id", id);
        dict.Add("level", level);
        JALLATIX.UI.TTUIPage.ShowPage<TaskTipPage>(dict);
    }



    /// <summary>
    /// 关闭游戏时保存到本地
    /// </summary>
    public void OnCloseGame()
    {
        // taskInfo is null only if Init has not run.
        if (taskInfo != null)
        {
            ES2.Save<TaskConfig>(taskInfo, taskInfoKey);
        }
        ES2.Save(killNum, killNumKey);
        ES2.Save(gameLevel, gameLevelKey);
        ES2.Save(tankModle, tankModlekey);
        ES2.Save(killTragetTankNum, killTragetTankNumKey);

        ES2.Save(playTimes, playTimesKey);
        ES2.Save(upgradeTimes, upgradeTimesKey);
        ES2.Save(attackTimes, attackTimesKey);
        ES2.Save(watchadTimes, watchadTimesKey);
        ES2.Save(demoPlayTimes, demoPlayTimesKey);

        ES2.Save(taskState, taskStateKey);
        ES2.Save(taskIdLis, taskIdKey);
        ES2.Save(unGetStateLis, unGetStateLisKey);

    }

    #region 对不同的信息修改
    /// <summary>
    /// Kill count feeds task id 0.
    /// </summary>
    void SetKillNum(int num)
    {
        killNum += num;
        OnTaskUpdate(0, killNum);

    }

    /// <summary>
    /// Thresholds are parsed from the config strings on each call; with level1 "5", level2 "10" and
    /// level3 "20", a total of 12 gives level 2.
    /// </summary>
    void OnTaskUpdate(int id, int currentNum)
    {
        if (taskIdLis.Contains(id))
        {
            int level = 0;
            TaskConfig taskConfig = MyInfoData.getTaskConfig(id);
            if (currentNum < int.Parse(taskConfig.level1))
            {
                level = 0;
            }
            else if (currentNum < int.Parse(taskConfig.level2))
            {
                level = 1;
            }
            else if (currentNum < int.Parse(taskConfig.level3))
            {
                level = 2;
            }
            else
            {
                level = 3;
            }

            // The event and unclaimed mark happen only when the level goes above the stored one,
            // so repeated calls at the same total do nothing.
            if (level > 0)
            {
                if (!taskState.ContainsKey(id))
                {
                    GameEvent.taskUpdateEvent.Invoke(id, level);
                    if (!unGetStateLis.Contains(id))
                    {
                        AddUnGetTask(id);
                    }
                    taskState.Add(id, level);
                }
                else if (level > taskState[id])
                {
                    GameEvent.taskUpdateEvent.Invoke(id, level);
                    if (!unGetStateLis.Contains(id))
                    {
                        AddUnGetTask(id);
                    }
                    taskState[id] = level;
                }
            }
        }
    }

    /// <summary>
    /// The event fires even when the id is already present, so listeners refresh either way.
    /// </summary>
    public void AddUnGetTask(int taskId)
    {
        if (!unGetStateLis.Contains(taskId))
        {
            unGetStateLis.Add(taskId);
        }
        GameEvent.onTaskUnGetEvent.Invoke();
    }

    public void RemoveUnGetTask(int taskId)
    {
        if (unGetStateLis.Contains(taskId))
        {
            unGetStateLis.Remove(taskId);
        }
        GameEvent.onTaskUnGetEvent.Invoke();
    }

    /// <summary>
    /// Keeps the highest level seen, so a lower level never lowers progress on task id 1.
    /// </summary>
    void SetGameLevel(int level)
    {
        if (level > gameLevel)
        {
            gameLevel = level;
        }
        OnTaskUpdate(1, gameLevel);
    }


    /// <summary>
    /// Kills of the target model feed task id 2; the ids from 3 to 7 below follow the same pattern.
    /// </summary>
    void SetkillTragetTankNum(int num)
    {
        killTragetTankNum += num;
        OnTaskUpdate(2, killTragetTankNum);
    }
    /// <summary>
    /// Public so code outside this class can report plays toward task id 3.
    /// </summary>
    public void SetPlayTimes(int num)
    {
        playTimes += num;
        OnTaskUpdate(3, playTimes);
    }

    public void SetupgradeTimes(int num)
    {
        upgradeTimes += num;
        OnTaskUpdate(4, upgradeTimes);
    }

    void SetAttackTimes(int num)
    {
        attackTimes += num;
        OnTaskUpdate(5, attackTimes);
    }
    public void SetWatchadTimes(int num)
    {
        watchadTimes += num;
        OnTaskUpdate(6, watchadTimes);
    }

    public void SetDemoPlayTimes(int num)
    {
        demoPlayTimes += num;
        OnTaskUpdate(7, demoPlayTimes);
    }

    #endregion

    /// <summary>
    /// 杀死一台坦克
    /// </summary>
    void OnTankDied(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // Counts only deaths credited to the player's ID; a target-model kill counts toward both
        // task 0 and task 2.
        if (entity.noHealth.noHealth && entity.hurtByWho.id == MyInfoData.ID)
        {
            SetKillNum(1);
            if (entity.prefab.prefabName == tankModle)
            {
                SetkillTragetTankNum(1);
            }
        }
    }

    void OnTankGameUpLevel(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // Fires for any level change on the player's tank, and SetGameLevel discards values below
        // the stored maximum.
        if (entity.iD.ID == MyInfoData.ID)
        {
            SetGameLevel(entity.level.Level);
        }
    }

    void OnAttacked(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // Counts one attack each time the player's firePutDown component is replaced with Up.
        if (entity.iD.ID == MyInfoData.ID && entity.firePutDown.putdown == FirePutDownEnum.Up)
        {
            SetAttackTimes(1);
        }
    }
    #endregion
}
