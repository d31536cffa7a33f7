/*
 * Declares the level rows: skin state, level rewards, experience earned per kill count and per
 * rank, experience needed per level, and double-kill value and time. Every field is stored as a
 * string.
 */
using System;

[Serializable]
public class LevelSkinConfigure
{
    public string skinID;
    public string state;
}

[Serializable]
public class LevelRewardConfig
{
    public string levelId;
    public string isShow;
    public string isAuto;
    public string rewardType;
    public string rewardValue;
    public string rewardCoin;
    public string rewardGem;
}

/// <summary>
/// LevelExpSkillConfig and LevelRankSkillConfig both map a key, either a kill count or a rank, to
/// an expCount string.
/// </summary>
[Serializable]
public class LevelExpSkillConfig
{
    public string killCount;
    public string expCount;
}
[Serializable]
public class LevelRankSkillConfig
{
    public string rank;
    public string expCount;
}
[Serializable]
public class LevelExpConfig
{
    public string level;
    public string exp;
}
[Serializable]
public class DoubleKillConfig
{
    public string skillValue;
    public string skillTime;
}
