/*
 * Declares the battle-mode configuration rows. There is one row with general timing and damage
 * values, one distance row, and one airdrop refresh row. The other nine skill rows each pair an id
 * with an ActiveSkill string. Every field is a string, so any numeric use needs parsing where it
 * is read. [Serializable] lets Unity store these rows inside the arrays of a serialized asset such
 * as TankGameData.
 */
using System;

/// <summary>
/// One row holds many values at once: lengths, times and hurt, all kept as text.
/// </summary>
[Serializable]
public class BattleConfigure
{
    public string index;
    public string length;
    public string moveTime;
    public string holdOnTime;
    public string hurt;
    public string callTime;
    public string buildSelfAreaTime;
}

[Serializable]
public class BattleDistance
{
    public string Distance;
}

/// <summary>
/// Airdrop rows combine a refresh interval and a count per refresh with a maxCount cap.
/// </summary>
[Serializable]
public class BattleAirdropConfigure
{
    public string num;
    public string refreshTime;
    public string refreshCount;
    public string maxCount;
}

/// <summary>
/// BattleThrounghConfigure and BattleReboundConfigure carry only id and ActiveSkill. Each of the
/// seven skill rows after them adds one or two values of its own.
/// </summary>
[Serializable]
public class BattleThrounghConfigure
{
    public string id;
    public string ActiveSkill;
}

[Serializable]
public class BattleReboundConfigure
{
    public string id;
    public string ActiveSkill;
}

[Serializable]
public class BattleViewConfigure
{
    public string id;
    public string ActiveSkill;
    public string view;
}

[Serializable]
public class BattleShootRangeConfigure
{
    public string id;
    public string ActiveSkill;
    public string shootRange;
}

[Serializable]
public class BattleBulletSpeedConfigure
{
    public string id;
    public string ActiveSkill;
    public string bulletSpeed;
}

[Serializable]
public class BattleGrassConfigure
{
    public string id;
    public string ActiveSkill;
    public string HoldOnTime;
}

[Serializable]
public class BattleBloodConfigure
{
    public string id;
    public string ActiveSkill;
    public string AddHealth;
}

/// <summary>
/// This is the only skill row with two extra values: a HoldOnTime and an AttackSpeed.
/// </summary>
[Serializable]
public class BattleMoreAttackConfigure
{
    public string id;
    public string ActiveSkill;
    public string HoldOnTime;
    public string AttackSpeed;
}

[Serializable]
public class BattlePetrifactionConfigure
{
    public string id;
    public string ActiveSkill;
    public string HoldOnTime;
}
