/*
 * Declares five serializable row types: demo gifts, per-level tank upgrades, tasks, total tasks
 * and boxes. Each is a flat set of string fields.
 */
using System;

[Serializable]
public class DemoGiftConfig
{
    public string tankID;
    public string localPrice;
    public string rewardCoinCout;
    public string rewardGemCount;
    public string goodID;
}

/// <summary>
/// Each row holds one level's stats and its upgrade costs. TankGameData keeps seven arrays of this
/// type.
/// </summary>
[Serializable]
public class TankUpgradeConfig
{
    public string level;
    public string hp;
    public string attack;
    public string moveSpeed;
    public string attackSpeed;
    public string shootRange;
    public string crit;
    public string consumeTime;
    public string consumeCoin;
    public string consumeDiamond;
    public string reducePercent;
    public string offLineReward;
}

/// <summary>
/// TaskConfig holds three level strings and three reward strings alongside its id.
/// </summary>
[Serializable]
public class TaskConfig
{
    public string id;
    public string level1;
    public string level2;
    public string level3;
    public string reward1;
    public string reward2;
    public string reward3;
}
/// <summary>
/// TotalTaskConfig has five reward strings and no level fields.
/// </summary>
[Serializable]
public class TotalTaskConfig
{
    public string id;
    public string reward1;
    public string reward2;
    public string reward3;
    public string reward4;
    public string reward5;
}

[Serializable]
public class BoxConfig
{
    public string id;
    public string coin;
    public string gem;
    public string exp;
}
