using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// The player's account: name, head, level and exp, and the level-reward item states.
/// The level comes from the total exp and the level exp table (_LevelExpConfig): the row of level
/// n holds the exp that fills level n, so with rows 100, 200 a total of 250 is level 2 with 150 of
/// 200. Past the last row the level stays at the last row's level + 1.
/// </summary>
public class PlayerInfoSystem : Singleton<PlayerInfoSystem>
{
    const string playerExpKey = "playerExp";
    const string myNameKey = "MyName";
    const string myHeadKey = "MyHeadSp";
    const string headSkinsKey = "HeadSkins";
    const string itemStateKey = "LevelRewardItemState";

    public static ReactiveProperty<string> MyName = new ReactiveProperty<string>("Player");
    public static ReactiveProperty<string> MyHeadSp = new ReactiveProperty<string>("10001");
    /// <summary>
    /// Total exp of the account.
    /// </summary>
    public static ReactiveProperty<int> playerExp = new ReactiveProperty<int>(0);
    public static ReactiveProperty<int> playerLevel = new ReactiveProperty<int>(1);
    /// <summary>
    /// Exp gained inside the current level; playerCurrentFillExp is what fills it.
    /// </summary>
    public static ReactiveProperty<int> playerCurrentLevelExp = new ReactiveProperty<int>(0);
    public static float playerCurrentFillExp = 1;
    /// <summary>
    /// Level before the last exp change; the results screen pays the rewards of the levels after it.
    /// </summary>
    public static int lastLevel = 1;

    /// <summary>
    /// Exp every finished round gives before the kill and rank exp.
    /// </summary>
    public int baseExp = 10;
    public Dictionary<int, ItemState> itemStateDic = new Dictionary<int, ItemState>();
    List<int> headSkins = new List<int>();

    public void Init()
    {
        MyName.Value = Singleton<TjTools>.Instance.LoadES2(myNameKey, MyName.Value);
        MyHeadSp.Value = Singleton<TjTools>.Instance.LoadES2(myHeadKey, MyHeadSp.Value);
        if (ES2.Exists(headSkinsKey))
        {
            headSkins = ES2.LoadList<int>(headSkinsKey);
        }
        itemStateDic = new Dictionary<int, ItemState>();
        if (ES2.Exists(itemStateKey))
        {
            // Kept as ints so the file holds plain numbers.
            foreach (KeyValuePair<int, int> item in ES2.LoadDictionary<int, int>(itemStateKey))
            {
                itemStateDic[item.Key] = (ItemState)item.Value;
            }
        }
        playerExp.Value = Singleton<TjTools>.Instance.LoadES2(playerExpKey, 0);
        UpdateLevel();
        lastLevel = playerLevel.Value;

        // Level rewards are marked by the results screen and by the reward track when claimed.
        GameEvent.eventUpdateLevelRewardItemState.RemoveListener(UpdateItemState);
        GameEvent.eventUpdateLevelRewardItemState.AddListener(UpdateItemState);
    }

    public static void SetMyName(string name)
    {
        MyName.Value = name;
        ES2.Save<string>(name, myNameKey);
    }

    public static void AddplayerExp(int count)
    {
        SetplayerExp(playerExp.Value + count);
    }

    /// <summary>
    /// Sets the total exp, saves it and works out the level; a level gained raises
    /// GameEvent.eventUpgrade with the new level.
    /// </summary>
    public static void SetplayerExp(int exp)
    {
        lastLevel = playerLevel.Value;
        playerExp.Value = Mathf.Max(0, exp);
        ES2.Save<int>(playerExp.Value, playerExpKey);
        UpdateLevel();
        if (playerLevel.Value > lastLevel)
        {
            GameEvent.eventUpgrade.Invoke(playerLevel.Value);
        }
    }

    static void UpdateLevel()
    {
        int level = 1;
        int rest = playerExp.Value;
        int fill = 0;
        LevelExpConfig[] table = MyInfoData.gameData != null ? MyInfoData.gameData._LevelExpConfig : null;
        if (table != null)
        {
            for (int i = 0; i < table.Length; i++)
            {
                fill = int.Parse(table[i].exp);
                if (rest < fill)
                {
                    break;
                }
                rest -= fill;
                level++;
            }
        }
        if (table != null && level > table.Length)
        {
            // Top level: the bar shows full.
            rest = fill;
        }
        playerCurrentFillExp = fill > 0 ? fill : 1;
        playerCurrentLevelExp.Value = rest;
        playerLevel.Value = level;
    }

    void UpdateItemState(int level, ItemState state)
    {
        itemStateDic[level] = state;
        Dictionary<int, int> save = new Dictionary<int, int>();
        foreach (KeyValuePair<int, ItemState> item in itemStateDic)
        {
            save.Add(item.Key, (int)item.Value);
        }
        ES2.Save<int, int>(save, itemStateKey);
    }

    /// <summary>
    /// Unlocks a head skin and puts it on.
    /// </summary>
    public void UnLockHeadSkin(int headId)
    {
        if (!headSkins.Contains(headId))
        {
            headSkins.Add(headId);
            ES2.Save(headSkins, headSkinsKey);
        }
        MyHeadSp.Value = headId.ToString();
        ES2.Save<string>(MyHeadSp.Value, myHeadKey);
    }
}
