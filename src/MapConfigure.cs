/*
 * Declares the map row and the spawn rows for blood, exp, mExp and magnet pickups. Each spawn row
 * shares the bornCount, maxCount, refreshTime and refreshCount fields, and all values are strings.
 */
using System;

[Serializable]
public class MapConfigure
{
    public string MapNum;
    public string bloodNum;
    public string expNum;
    public string mExpNum;
    public string magnetNum;
    public string PrefabName;
    public string config;
}

/// <summary>
/// Spawn rows cap live pickups at maxCount and add refreshCount more on each refresh interval.
/// </summary>
[Serializable]
public class BloodConfigure
{
    public string Num;
    public string bornCount;
    public string maxCount;
    public string refreshTime;
    public string refreshCount;
    public string AddBlood;
}

/// <summary>
/// ExpConfigure and MExpConfigure have identical fields but stay separate types, and each is stored
/// in its own array.
/// </summary>
[Serializable]
public class ExpConfigure
{
    public string Num;
    public string bornCount;
    public string maxCount;
    public string refreshTime;
    public string refreshCount;
    public string AddExp;
}

[Serializable]
public class MExpConfigure
{
    public string Num;
    public string bornCount;
    public string maxCount;
    public string refreshTime;
    public string refreshCount;
    public string AddExp;
}

/// <summary>
/// Magnet adds range and time fields in place of an amount field.
/// </summary>
[Serializable]
public class Magnet
{
    public string Num;
    public string bornCount;
    public string maxCount;
    public string refreshTime;
    public string refreshCount;
    public string range;
    public string time;
}
