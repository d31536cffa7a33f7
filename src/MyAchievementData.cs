/*
 * The constructor reads every counter, status list and tip list from ES2, falling back to 0,
 * false, the default DateTime or an empty list. It pads the status and tip lists to the matching
 * table of MyInfoData.gameData, so gameData should be loaded before Instance is first built. Every
 * static method works on Instance. Counter setters change the ReactiveProperty first, so UniRx
 * subscribers are told, and then save. Level getters compare a counter with its table's Target
 * strings. Status and tip setters write one level's slot and save the whole list.
 */
using System;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Achievement progress: one counter per achievement, and for each level of its table a reward
/// status (DontFinish, Finished, Recieved) and a flag telling whether the in-game tip was shown.
/// The level of a counter is how many of its table's targets it has reached, counted from the
/// first. Every change is saved at once with ES2 under the field's name.
/// </summary>
public class MyAchievementData : Singleton<MyAchievementData>
{
    /// <summary>
    /// Each key is a literal string equal to its field's name. A field can be renamed freely, but
    /// changing a key string leaves the value already saved under the old key behind.
    /// </summary>
    public ReactiveProperty<int> MyShootShellCount;
    public ReactiveProperty<int> MyUseSkinCount;
    public ReactiveProperty<int> MyKillCount;
    /// <summary>
    /// SetMyKillBestValue stores whatever it is given, lower or not, so keeping only the best value
    /// is left to the caller.
    /// </summary>
    public ReactiveProperty<int> MyKillBestValue;
    public ReactiveProperty<int> MyGameCount;
    public ReactiveProperty<int> MyReciveCoinCount;
    public ReactiveProperty<int> MyAccLoginDay;
    /// <summary>
    /// Total days the game was opened, streak or not.
    /// </summary>
    public ReactiveProperty<int> LoginDay;
    /// <summary>
    /// Holds default(DateTime), that is DateTime.MinValue, until a time has been saved.
    /// </summary>
    public ReactiveProperty<DateTime> MyLoginTime;
    public ReactiveProperty<bool> ShareAward;
    public ReactiveProperty<bool> NewGiftPackge;
    /// <summary>
    /// Holds tank ids, each at most once, kept by AddMyUsedSkinList. It is a plain list rather than
    /// a ReactiveProperty, so its changes raise no notification.
    /// </summary>
    public List<int> MyUsedSkinList;

    /// <summary>
    /// Slot i belongs to row i of the matching gameData table, since each list is padded to that
    /// table's length.
    /// </summary>
    public List<ReciveStatuType> MyShootShellCountButtonStatus;
    public List<ReciveStatuType> MyUsedSkinCountButtonStatus;
    public List<ReciveStatuType> MyKillCountButtonStatus;
    public List<ReciveStatuType> MyKillBestCountButtonStatus;
    public List<ReciveStatuType> MyGameCountButtonStatus;
    /// <summary>
    /// This key is spelled differently from the counter's key MyReciveCoinCount. Both spellings
    /// must stay as they are to keep finding saved data.
    /// </summary>
    public List<ReciveStatuType> MyRecieveCoinCountButtonStatus;
    public List<ReciveStatuType> MyAccLoginDayButtonStatus;

    /// <summary>
    /// Each tip list is padded to the length of its status list, not its table. A status list saved
    /// longer than its table therefore gives a tip list at least as long.
    /// </summary>
    public List<bool> MyShootShellTip;
    public List<bool> MyUsedSkinCountTip;
    public List<bool> MyKillCountTip;
    public List<bool> MyKillBestCountTip;
    public List<bool> MyGameCountTip;
    public List<bool> MyRecieveCoinCountTip;
    public List<bool> MyAccLoginDayTip;

    public MyAchievementData()
    {
        // Can be null. Each table below is looked up through a null check, and a missing table
        // counts as zero levels.
        TankGameData data = MyInfoData.gameData;
        MyShootShellCount = LoadInt("MyShootShellCount");
        MyUseSkinCount = LoadInt("MyUseSkinCount");
        MyKillCount = LoadInt("MyKillCount");
        MyKillBestValue = LoadInt("MyKillBestValue");
        MyGameCount = LoadInt("MyGameCount");
        MyReciveCoinCount = LoadInt("MyReciveCoinCount");
        MyAccLoginDay = LoadInt("MyAccLoginDay");
        LoginDay = LoadInt("LoginDay");
        MyLoginTime = new ReactiveProperty<DateTime>(Singleton<TjTools>.Instance.LoadES2("MyLoginTime", default(DateTime)));
        ShareAward = new ReactiveProperty<bool>(Singleton<TjTools>.Instance.LoadES2("ShareAward", false));
        NewGiftPackge = new ReactiveProperty<bool>(Singleton<TjTools>.Instance.LoadES2("NewGiftPackge", false));
        // Existence is checked first, so on a first start the list is empty rather than loaded
        // from a key that was never saved.
        MyUsedSkinList = ES2.Exists("MyUsedSkinList") ? ES2.LoadList<int>("MyUsedSkinList") : new List<int>();

        MyShootShellCountButtonStatus = LoadStatus("MyShootShellCountButtonStatus", Count(data == null ? null : data._AchievementShootShellCountConfigure));
        MyUsedSkinCountButtonStatus = LoadStatus("MyUsedSkinCountButtonStatus", Count(data == null ? null : data._AchievementUsedSkinCountConfigure));
        MyKillCountButtonStatus = LoadStatus("MyKillCountButtonStatus", Count(data == null ? null : data._AchievementKillCountConfigure));
        MyKillBestCountButtonStatus = LoadStatus("MyKillBestCountButtonStatus", Count(data == null ? null : data._AchievementKillBestCountConfigure));
        MyGameCountButtonStatus = LoadStatus("MyGameCountButtonStatus", Count(data == null ? null : data._AchievementGameCountConfigure));
        MyRecieveCoinCountButtonStatus = LoadStatus("MyRecieveCoinCountButtonStatus", Count(data == null ? null : data._AchievementReciveCoinCountConfigure));
        MyAccLoginDayButtonStatus = LoadStatus("MyAccLoginDayButtonStatus", Count(data == null ? null : data._AchievementAccLoginDayConfigure));

        // The tip lists are built after the status lists because their lengths come from the
        // status lists' counts.
        MyShootShellTip = LoadTip("MyShootShellTip", MyShootShellCountButtonStatus.Count);
        MyUsedSkinCountTip = LoadTip("MyUsedSkinCountTip", MyUsedSkinCountButtonStatus.Count);
        MyKillCountTip = LoadTip("MyKillCountTip", MyKillCountButtonStatus.Count);
        MyKillBestCountTip = LoadTip("MyKillBestCountTip", MyKillBestCountButtonStatus.Count);
        MyGameCountTip = LoadTip("MyGameCountTip", MyGameCountButtonStatus.Count);
        MyRecieveCoinCountTip = LoadTip("MyRecieveCoinCountTip", MyRecieveCoinCountButtonStatus.Count);
        MyAccLoginDayTip = LoadTip("MyAccLoginDayTip", MyAccLoginDayButtonStatus.Count);
    }

    #region load and save
    /// <summary>
    /// Takes Array so any table type fits. A null table counts as 0 levels.
    /// </summary>
    static int Count(Array table)
    {
        return table == null ? 0 : table.Length;
    }

    static ReactiveProperty<int> LoadInt(string key)
    {
        return new ReactiveProperty<int>(Singleton<TjTools>.Instance.LoadES2(key, 0));
    }

    /// <summary>
    /// One entry per level of the table; levels added to the table since the save start unfinished.
    /// </summary>
    static List<ReciveStatuType> LoadStatus(string key, int levels)
    {
        // Padding only adds and never trims. With 3 saved entries and a 5-row table, two
        // DontFinish entries are appended; a saved list longer than the table is kept as it is.
        List<ReciveStatuType> list = ES2.Exists(key) ? ES2.LoadList<ReciveStatuType>(key) : new List<ReciveStatuType>();
        while (list.Count < levels)
        {
            list.Add(ReciveStatuType.DontFinish);
        }
        return list;
    }

    static List<bool> LoadTip(string key, int levels)
    {
        List<bool> list = ES2.Exists(key) ? ES2.LoadList<bool>(key) : new List<bool>();
        while (list.Count < levels)
        {
            list.Add(false);
        }
        return list;
    }

    static void Add(ReactiveProperty<int> counter, int value, string key)
    {
        // Reads the current value and saves the sum, so 40 plus 3 stores 43. In C#'s default
        // unchecked context, a sum past int.MaxValue wraps to a negative number.
        Set(counter, counter.Value + value, key);
    }

    static void Set(ReactiveProperty<int> counter, int value, string key)
    {
        // The value changes in memory before it is saved. Subscribers therefore react before the
        // save, and if the save throws, the new value stays in memory unsaved.
        counter.Value = value;
        ES2.Save<int>(value, key);
    }

    static void SetStatus(List<ReciveStatuType> list, int level, ReciveStatuType status, string key)
    {
        // level must be below list.Count, or the indexer throws ArgumentOutOfRangeException before
        // anything is saved.
        list[level] = status;
        ES2.Save(list, key);
    }

    static void SetTip(List<bool> list, int level, bool shown, string key)
    {
        list[level] = shown;
        ES2.Save(list, key);
    }

    /// <summary>
    /// How many targets of the table the value has reached, counted from the first level.
    /// </summary>
    static int Level<T>(T[] table, Func<T, string> target, int value)
    {
        int level = 0;
        if (table == null)
        {
            // No table loaded gives level 0, as does an empty table.
            return 0;
        }
        // The loop stops at the first target not yet reached, so the targets are expected to rise.
        // With targets 10, 50 and 100 and a value of 60, it passes 10 and 50 and stops at 100,
        // giving 2. A value equal to a target counts as reaching it.
        for (int i = 0; i < table.Length; i++)
        {
            // int.Parse throws FormatException if a Target is not an integer string.
            if (value < int.Parse(target(table[i])))
            {
                break;
            }
            level++;
        }
        return level;
    }
    #endregion

    #region counters
    public static void AddMyShootShellCount(int value)
    {
        Add(Instance.MyShootShellCount, value, "MyShootShellCount");
    }

    public static void SetMyUseSkinCount(int value)
    {
        Set(Instance.MyUseSkinCount, value, "MyUseSkinCount");
    }

    /// <summary>
    /// Each tank played counts once.
    /// </summary>
    public static void AddMyUsedSkinList(int tankId)
    {
        // Contains keeps the list free of duplicates, and nothing is saved when the id is already
        // present. MyUseSkinCount is not touched here; it changes only through SetMyUseSkinCount.
        if (!Instance.MyUsedSkinList.Contains(tankId))
        {
            Instance.MyUsedSkinList.Add(tankId);
            ES2.Save(Instance.MyUsedSkinList, "MyUsedSkinList");
        }
    }

    public static void AddMyKillCount(int value)
    {
        Add(Instance.MyKillCount, value, "MyKillCount");
    }

    public static void SetMyKillBestValue(int value)
    {
        Set(Instance.MyKillBestValue, value, "MyKillBestValue");
    }

    public static void AddMyGameCount(int value)
    {
        Add(Instance.MyGameCount, value, "MyGameCount");
    }

    public static void AddMyReciveCoinCount(int value)
    {
        Add(Instance.MyReciveCoinCount, value, "MyReciveCoinCount");
    }

    public static void AddMyAccLoginDay(int value)
    {
        Add(Instance.MyAccLoginDay, value, "MyAccLoginDay");
    }

    /// <summary>
    /// Unlike AddMyAccLoginDay, this can lower or reset the counter to any value.
    /// </summary>
    public static void SetMyAccLoginDay(int value)
    {
        Set(Instance.MyAccLoginDay, value, "MyAccLoginDay");
    }

    public static void AddLoginDay(int value)
    {
        Add(Instance.LoginDay, value, "LoginDay");
    }

    public static void SetMyLoginTime(DateTime time)
    {
        // Follows the same order as Set: memory first, then ES2.
        Instance.MyLoginTime.Value = time;
        ES2.Save<DateTime>(time, "MyLoginTime");
    }

    public static void SetShareAward(bool value)
    {
        Instance.ShareAward.Value = value;
        ES2.Save<bool>(value, "ShareAward");
    }

    public static void SetNewGiftPackge(bool value)
    {
        Instance.NewGiftPackge.Value = value;
        ES2.Save<bool>(value, "NewGiftPackge");
    }
    #endregion

    #region levels
    public static int GetMyShootShellCountLevel()
    {
        // Reads MyInfoData.gameData without the null check the constructor makes, so gameData must
        // be loaded before any level getter is called.
        return Level(MyInfoData.gameData._AchievementShootShellCountConfigure, r => r.Target, Instance.MyShootShellCount.Value);
    }

    public static int GetMyUseSkinCountLevel()
    {
        return Level(MyInfoData.gameData._AchievementUsedSkinCountConfigure, r => r.Target, Instance.MyUseSkinCount.Value);
    }

    public static int GetMyKillCountLevel()
    {
        return Level(MyInfoData.gameData._AchievementKillCountConfigure, r => r.Target, Instance.MyKillCount.Value);
    }

    public static int GetMyKillBestValueLevel()
    {
        return Level(MyInfoData.gameData._AchievementKillBestCountConfigure, r => r.Target, Instance.MyKillBestValue.Value);
    }

    public static int GetMyGameCountLevel()
    {
        return Level(MyInfoData.gameData._AchievementGameCountConfigure, r => r.Target, Instance.MyGameCount.Value);
    }

    public static int GetMyReciveCoinCountLevel()
    {
        return Level(MyInfoData.gameData._AchievementReciveCoinCountConfigure, r => r.Target, Instance.MyReciveCoinCount.Value);
    }

    public static int GetMyAccLoginDayLevel()
    {
        return Level(MyInfoData.gameData._AchievementAccLoginDayConfigure, r => r.Target, Instance.MyAccLoginDay.Value);
    }
    #endregion

    #region reward statuses
    /// <summary>
    /// level indexes the status list. It must be below the table's length, or below the saved
    /// list's length if that is longer.
    /// </summary>
    public static void SetMyShootShellCountButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyShootShellCountButtonStatus, level, status, "MyShootShellCountButtonStatus");
    }

    public static void SetMyUsedSkinCountButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyUsedSkinCountButtonStatus, level, status, "MyUsedSkinCountButtonStatus");
    }

    public static void SetMyKillCountButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyKillCountButtonStatus, level, status, "MyKillCountButtonStatus");
    }

    public static void SetMyKillBestCountButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyKillBestCountButtonStatus, level, status, "MyKillBestCountButtonStatus");
    }

    public static void SetMyGameCountButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyGameCountButtonStatus, level, status, "MyGameCountButtonStatus");
    }

    public static void SetMyRecieveCoinCountButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyRecieveCoinCountButtonStatus, level, status, "MyRecieveCoinCountButtonStatus");
    }

    public static void SetMyAccLoginDayButtonStatus(int level, ReciveStatuType status)
    {
        SetStatus(Instance.MyAccLoginDayButtonStatus, level, status, "MyAccLoginDayButtonStatus");
    }
    #endregion

    #region tips
    /// <summary>
    /// Follows the same index rule as the status setters, using the tip list's length.
    /// </summary>
    public static void SetMyShootShellTip(int level, bool shown)
    {
        SetTip(Instance.MyShootShellTip, level, shown, "MyShootShellTip");
    }

    public static void SetMyUsedSkinCountTip(int level, bool shown)
    {
        SetTip(Instance.MyUsedSkinCountTip, level, shown, "MyUsedSkinCountTip");
    }

    public static void SetMyKillCountTip(int level, bool shown)
    {
        SetTip(Instance.MyKillCountTip, level, shown, "MyKillCountTip");
    }

    public static void SetMyKillBestCountTip(int level, bool shown)
    {
        SetTip(Instance.MyKillBestCountTip, level, shown, "MyKillBestCountTip");
    }

    public static void SetMyGameCountTip(int level, bool shown)
    {
        SetTip(Instance.MyGameCountTip, level, shown, "MyGameCountTip");
    }

    public static void SetMyRecieveCoinCountTip(int level, bool shown)
    {
        SetTip(Instance.MyRecieveCoinCountTip, level, shown, "MyRecieveCoinCountTip");
    }

    public static void SetMyAccLoginDayTip(int level, bool shown)
    {
        SetTip(Instance.MyAccLoginDayTip, level, shown, "MyAccLoginDayTip");
    }
    #endregion
}
