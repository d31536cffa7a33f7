/*
 * Loads the TankGameData asset once and answers every config look-up from it. Init must run before
 * any getter, since each one reads gameData. Look-ups scan a table linearly through the private
 * Find, First, Last and At helpers, comparing string columns; integer keys are turned into strings
 * first, so 5 matches the text "5". addTankEntityBasicData joins three sources: the level row, the
 * skin row and, for the player's own tank, the upgrade row. It writes the result onto the entity's
 * components. ID and num are shared static state that other code reads and sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The config tables of the TankGameData asset and the look-ups the game makes in them, with the
/// player's tank ID and the current map number.
/// Look-ups that callers check for null return null for a key no row has; the others return the
/// first row (or the last, for tables read by a growing level or count).
/// </summary>
public static class MyInfoData
{
    /// <summary>
    /// Device defaults used when no setting has been saved yet.
    /// </summary>
    public class GameDataSet
    {
        public bool useTankMeshShadow = true;
        public VFXEnum vfxEnum = VFXEnum.high;
    }

    /// <summary>
    /// Null until Init loads the asset.
    /// </summary>
    public static TankGameData gameData;
    public static GameDataSet gameDataSet = new GameDataSet();
    /// <summary>
    /// ID of the player's tank entity; TankInitCtrl gives the player ID 1.
    /// </summary>
    public static int ID = 1;
    /// <summary>
    /// Number of the current map; it picks the rows of the pickup tables.
    /// </summary>
    public static int num = 1;

    public static void Init()
    {
        gameData = Resources.Load<TankGameData>("TankGameData");
    }

    #region helpers
    /// <summary>
    /// Returns the first row the predicate accepts, so if two rows share a key, the earlier one
    /// wins. A null table or no match gives null.
    /// </summary>
    private static T Find<T>(T[] table, Predicate<T> match) where T : class
    {
        if (table == null)
        {
            return null;
        }
        for (int i = 0; i < table.Length; i++)
        {
            if (match(table[i]))
            {
                return table[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Null for a null or empty table, so the fallbacks built on it return null only when the table
    /// itself has no rows.
    /// </summary>
    private static T First<T>(T[] table) where T : class
    {
        return (table == null || table.Length == 0) ? null : table[0];
    }

    /// <summary>
    /// Same rule as First, taken from the other end of the array.
    /// </summary>
    private static T Last<T>(T[] table) where T : class
    {
        return (table == null || table.Length == 0) ? null : table[table.Length - 1];
    }

    /// <summary>
    /// Bounds-checked indexing: a negative index or one at or past Length gives null rather than an
    /// IndexOutOfRangeException.
    /// </summary>
    private static T At<T>(T[] table, int index) where T : class
    {
        return (table == null || index < 0 || index >= table.Length) ? null : table[index];
    }

    /// <summary>
    /// Used where a missing key should still yield a usable row. For example, an unknown skin ID
    /// gets the first skin row.
    /// </summary>
    private static T FindOrFirst<T>(T[] table, Predicate<T> match) where T : class
    {
        return Find(table, match) ?? First(table);
    }

    /// <summary>
    /// Used for tables keyed by a level or count that can outgrow them. With rows for levels 1 to
    /// 10, level 14 finds no match and gets row 10. Any other unmatched key, level 0 included, also
    /// gets the last row.
    /// </summary>
    private static T FindOrLast<T>(T[] table, Predicate<T> match) where T : class
    {
        return Find(table, match) ?? Last(table);
    }
    #endregion

    #region tank
    /// <summary>
    /// Row index of the level table: row 0 is level 1. Null past the last row.
    /// </summary>
    public static LogicData getLevelData(int index)
    {
        // Index -1 or any index past the last row gives null, and addTankEntityBasicData needs a
        // non-null row.
        return At(gameData._LogicData, index);
    }

    public static TankSkinConfigure getTankSkinConfigure(string tankSkinID)
    {
        return FindOrFirst(gameData._TankSkinConfigure, r => r.tankSkinID == tankSkinID);
    }

    /// <summary>
    /// Upgrade levels of tank 1 to 7 (a skin ID such as 2005 is tank 2); the caller indexes the
    /// array by the tank's upgrade level.
    /// </summary>
    public static TankUpgradeConfig[] getTankUpgradeConfig(int tankId)
    {
        // Skin IDs carry the tank number in the thousands: 2005 / 1000 is 2 by integer division.
        // Exactly 1000 is not divided, so it falls through to null, as does any result outside 1
        // to 7.
        if (tankId > 1000)
        {
            tankId /= 1000;
        }
        switch (tankId)
        {
            case 1: return gameData._Tank1UpgradeConfig;
            case 2: return gameData._Tank2UpgradeConfig;
            case 3: return gameData._Tank3UpgradeConfig;
            case 4: return gameData._Tank4UpgradeConfig;
            case 5: return gameData._Tank5UpgradeConfig;
            case 6: return gameData._Tank6UpgradeConfig;
            case 7: return gameData._Tank7UpgradeConfig;
        }
        return null;
    }

    public static FreePlayConfigure getFreePlayConfigure(string tankID)
    {
        return FindOrFirst(gameData._FreePlayConfigure, r => r.tankID == tankID);
    }

    public static LockCDConfigure getLockCDConfigure(int id)
    {
        // The ID column is text, so the integer is turned into a string before comparing.
        return FindOrFirst(gameData._LockCDConfigure, r => r.ID == id.ToString());
    }

    public static ReLoadConfigure getReLoadConfigure(int id)
    {
        return FindOrFirst(gameData._ReLoadConfigure, r => r.ID == id.ToString());
    }

    public static InvincibleConfigure getInvincibleConfigure()
    {
        return First(gameData._InvincibleConfigure);
    }

    public static ReviveBuffConfigure getReviveBuffConfigure(string num)
    {
        return FindOrFirst(gameData._ReviveBuffConfigure, r => r.num == num);
    }

    public static DeathExpConfigure getDeathExpConfigure(int level)
    {
        // Levels past the table reuse its last row.
        return FindOrLast(gameData._DeathExpConfigure, r => r.level == level.ToString());
    }

    public static CameraConfigure getCameraConfigure()
    {
        return First(gameData._CameraConfigure);
    }

    public static SpeedConfigure getSpeedConfigure()
    {
        return First(gameData._SpeedConfigure);
    }

    public static VolumeConfigure getVolumeConfigure()
    {
        return First(gameData._VolumeConfigure);
    }

    public static NameConfigure getNameConfigure()
    {
        TankGameData data = gameData;
        if (data._NameConfigure == null || data._NameConfigure.Length == 0)
        {
            return null;
        }
        // The integer Random.Range excludes its upper bound, so the index stays within 0 to
        // Length-1.
        return data._NameConfigure[UnityEngine.Random.Range(0, data._NameConfigure.Length)];
    }

    /// <summary>
    /// The level-1 stats of a new tank: the level table's row scaled by the tank's skin (so the
    /// TankSkinID and ID must be added first), as a revive or rebuild sets them again. The player's
    /// tank takes hp, attack, speeds, shoot range and crit from its model's current upgrade row
    /// instead, once the model has an upgrade level (TankUpgradeManager.GetTankUpgradeConfig).
    /// </summary>
    public static void addTankEntityBasicData(GameEntity game, int levelIndex, string aiLevel)
    {
        // levelIndex must name an existing row, because every stat below reads from levelData.
        LogicData levelData = getLevelData(levelIndex);
        // The entity must already carry TankSkinID; an unknown skin ID falls back to the first
        // skin row.
        TankSkinConfigure skin = getTankSkinConfigure(game.tankSkinID.tankSkinID);
        // Only the entity whose ID equals the player's ID asks the upgrade manager for a row. Its
        // skin ID must parse as an integer. Every other tank gets null and uses the level table
        // alone.
        TankUpgradeConfig up = game.iD.ID == ID ? Singleton<TankUpgradeManager>.Instance.GetTankUpgradeConfig(int.Parse(game.tankSkinID.tankSkinID)) : null;
        // Each stat is its base value times the skin's multiplier. For example, an upgrade
        // moveSpeed of "5" and a skin MoveSpeed of "1.2" give 6.
        float moveSpeed = float.Parse(up != null ? up.moveSpeed : levelData.MoveSpeed) * float.Parse(skin.MoveSpeed);
        float attackSpeed = float.Parse(up != null ? up.attackSpeed : levelData.AttackSpeed) * float.Parse(skin.AttackSpeed);

        // The level is one above the row index: row 0 is level 1.
        game.ReplaceLevel(levelIndex + 1);
        // Per the LogicData rows, this is the exp needed to reach the next level.
        game.ReplaceExp(int.Parse(levelData.Exp));
        game.ReplaceHealth(float.Parse(up != null ? up.hp : levelData.Health) * float.Parse(skin.Health));
        game.ReplaceAttack(float.Parse(up != null ? up.attack : levelData.Attack) * float.Parse(skin.Attack));
        game.ReplaceMoveSpeed(moveSpeed);
        // MoveSpeedSystem reacts to this replace on a tank and recomputes MoveSpeed from the three
        // values of ExtraSpeed. Any extra speed from before the rebuild is dropped.
        game.ReplaceExtraSpeed(0, moveSpeed, 1);
        game.ReplaceAttackSpeed(attackSpeed);
        // The first argument is the base attack speed. The buff, the second field, is reset to 0.
        game.ReplaceMoreAttackSpeed(attackSpeed, 0);
        game.ReplaceShootRange(float.Parse(up != null ? up.shootRange : levelData.ShootRange) * float.Parse(skin.ShootRange));
        game.ReplaceShellSpeed(float.Parse(levelData.ShellSpeed) * float.Parse(skin.ShellSpeed));
        // The full bag adds the skin's bonus; the tank starts with the base count loaded.
        game.ReplaceBagCount(int.Parse(levelData.BagCount) + int.Parse(skin.BagCount));
        // For example, a base of 3 and a skin bonus of 2 give a bag of 5 with 3 loaded.
        game.ReplaceCurrentBagCount(int.Parse(levelData.BagCount));
        game.ReplaceCrit(float.Parse(up != null ? up.crit : levelData.Crit) * float.Parse(skin.Crit));
        game.ReplaceAttenuationCoefficient(float.Parse(levelData.AttenuationCoefficient) * float.Parse(skin.AttenuationCoefficient));
        game.ReplaceAttackRange(float.Parse(levelData.AttackRange) * float.Parse(skin.AttackRange));
        // bool.Parse accepts "true" or "false" in any letter case; any other text throws a
        // FormatException.
        game.ReplaceThrough(bool.Parse(levelData.Through));
        game.ReplaceElastic(bool.Parse(levelData.Elastic));
        // Clears any prop the tank held before a revive or rebuild.
        game.ReplaceHaveWhichPropType(PropsModleType.none, false, BattlePropType.none);
    }

    /// <summary>
    /// The names of the skills a tank may gain at this level (a new list on every call: the
    /// caller clears the list it had before). Levels past the table use its last row.
    /// </summary>
    public static List<string> getRandomSkill(int level)
    {
        List<string> skills = new List<string>();
        // The row can be null only when the table is null or empty; then the list comes back
        // empty.
        UpgradeSkillData row = FindOrLast(gameData._UpSkill, r => r.level == level.ToString());
        if (row != null)
        {
            // The skills column is a '|'-separated list: "a|b" yields two names.
            skills.AddRange(row.skills.Split('|'));
        }
        return skills;
    }
    #endregion

    #region shells and skills
    public static ShellConfigure getShellConfigure(int id)
    {
        return FindOrFirst(gameData._ShellConfigure, r => r.ID == id.ToString());
    }

    public static MissileConfigure getMissileConfigure(int id)
    {
        return FindOrFirst(gameData._MissileConfigure, r => r.ID == id.ToString());
    }

    public static ShootGunConfigure getShootGunConfigure(int id)
    {
        return FindOrFirst(gameData._ShootGunConfigure, r => r.ID == id.ToString());
    }

    public static SpeedUpConfigure getSpeedUpConfigure(int level)
    {
        return FindOrLast(gameData._SpeedUpConfigure, r => r.level == level.ToString());
    }

    public static ShieldConfigure getShieldConfigure(int level)
    {
        return FindOrLast(gameData._ShieldConfigure, r => r.level == level.ToString());
    }

    public static ChargeConfigure getChargeConfigure(int level)
    {
        return FindOrLast(gameData._ChargeConfigure, r => r.level == level.ToString());
    }

    public static XuliFireConfigure getXuliFireConfigure(int level)
    {
        return FindOrLast(gameData._XuliFireConfigure, r => r.level == level.ToString());
    }

    /// <summary>
    /// Cost of a skill level, keyed like "JiaSu2"; null past the last level.
    /// </summary>
    public static SkillLevelUpCostConfig getSkillLevelUpCostConfig(string skillLevel)
    {
        // Uses Find, not a fallback, so a null return tells the caller the skill has no next
        // level.
        return Find(gameData._SkillLevelUpCostConfig, r => r.SkillLevel == skillLevel);
    }
    #endregion

    #region AI
    /// <summary>
    /// The row of this mode with the highest level not above the player's level.
    /// </summary>
    public static AIInitConfigure getAIInitConfigure(string gameMode, int playerLevel)
    {
        AIInitConfigure result = null;
        AIInitConfigure[] table = gameData._AIInitConfigure;
        // Keeps the best candidate so far: a row of this mode whose level does not exceed the
        // player's, with the highest such level. With rows at levels 1, 5 and 10 and a player at
        // level 7, level 5 is chosen.
        for (int i = 0; i < table.Length; i++)
        {
            if (table[i].gameMode == gameMode && int.Parse(table[i].level) <= playerLevel)
            {
                if (result == null || int.Parse(table[i].level) > int.Parse(result.level))
                {
                    result = table[i];
                }
            }
        }
        // When no row qualifies, such as a player below every level of the mode, the mode's first
        // row is used. An unknown mode gets the table's first row.
        return result ?? FindOrFirst(table, r => r.gameMode == gameMode);
    }

    public static AIConfigure getAIConfigure(string id)
    {
        return FindOrFirst(gameData._AIConfigure, r => r.ID == id);
    }

    public static AIInfoConfigure getAIInfoConfigure(string id)
    {
        return FindOrFirst(gameData._AIInfoConfigure, r => r.ID == id);
    }

    public static AIAreaConfigure getAIAreaConfigure(string id)
    {
        return FindOrFirst(gameData._AIAreaConfigure, r => r.ID == id);
    }

    public static AIFollowAttackConfigure getAIFollowAttackConfigure(string id)
    {
        return FindOrFirst(gameData._AIFollowAttackConfigure, r => r.ID == id);
    }

    public static AIEscapeConfigure getAIEscapeConfigure(string id)
    {
        return FindOrFirst(gameData._AIEscapeConfigure, r => r.ID == id);
    }

    public static AIFindBlood getAIFindBlood(string id)
    {
        return FindOrFirst(gameData._AIFindBlood, r => r.ID == id);
    }

    public static AIDelayedLockTimeConfigure getAIDelayedLockTimeConfigure(string id)
    {
        return FindOrFirst(gameData._AIDelayedLockTimeConfigure, r => r.ID == id);
    }

    public static AIHurtConfigure getAIHurtConfigure(string id)
    {
        return FindOrFirst(gameData._AIHurtConfigure, r => r.ID == id);
    }

    public static AIBattleConfigure getAIBattleConfigure(string id)
    {
        return FindOrFirst(gameData._AIBattleConfigure, r => r.ID == id);
    }
    #endregion

    #region map and pickups
    public static MapConfigure getMapConfigure(string mapNum)
    {
        return FindOrFirst(gameData._MapConfigure, r => r.MapNum == mapNum);
    }

    public static BloodConfigure getBloodConfigure(string num)
    {
        return FindOrFirst(gameData._BloodConfigure, r => r.Num == num);
    }

    public static ExpConfigure getExpConfigure(string num)
    {
        return FindOrFirst(gameData._ExpConfigure, r => r.Num == num);
    }

    public static MExpConfigure getMExpConfigure(string num)
    {
        return FindOrFirst(gameData._MExpConfigure, r => r.Num == num);
    }

    public static Magnet getMagnetConfigure(string num)
    {
        return FindOrFirst(gameData._Magnet, r => r.Num == num);
    }

    public static SpikeConfigure getSpikeConfigure()
    {
        return First(gameData._SpikeConfigure);
    }

    public static PropsModleHealth getPropsModleHealth(string num)
    {
        return FindOrFirst(gameData._PropsModleHealth, r => r.num == num);
    }

    public static PropsModleBrambles getPropsModleBrambles(string num)
    {
        return FindOrFirst(gameData._PropsModleBrambles, r => r.num == num);
    }

    public static PropsModleMine getPropsModleMine(string num)
    {
        return FindOrFirst(gameData._PropsModleMine, r => r.num == num);
    }

    public static PropsModleGrass getPropsModleGrass(string num)
    {
        return FindOrFirst(gameData._PropsModleGrass, r => r.num == num);
    }

    public static PropsModleMoreAttack getPropsModleMoreAttack(string num)
    {
        return FindOrFirst(gameData._PropsModleMoreAttack, r => r.num == num);
    }
    #endregion

    #region battle royale
    /// <summary>
    /// Stage of the safe area by its index (1 is the first stage).
    /// </summary>
    public static BattleConfigure getBattleConfigure(int index)
    {
        // Stage indexes past the table keep returning the last stage.
        return FindOrLast(gameData._BattleConfigure, r => r.index == index.ToString());
    }

    public static int getBattleLength()
    {
        // The number of safe-area stages; it requires the table to exist.
        return gameData._BattleConfigure.Length;
    }

    public static BattleDistance getBattleDistance()
    {
        return First(gameData._BattleDistance);
    }

    public static BattleAirdropConfigure getBattleAirdropConfigure(string num)
    {
        return FindOrFirst(gameData._BattleAirdropConfigure, r => r.num == num);
    }

    public static BattleThrounghConfigure getBattleThrounghConfigure()
    {
        return First(gameData._BattleThrounghConfigure);
    }

    public static BattleReboundConfigure getBattleReboundConfigure()
    {
        return First(gameData._BattleReboundConfigure);
    }

    public static BattleViewConfigure getBattleViewConfigure()
    {
        return First(gameData._BattleViewConfigure);
    }

    public static BattleShootRangeConfigure getBattleShootRangeConfigure()
    {
        return First(gameData._BattleShootRangeConfigure);
    }

    public static BattleBulletSpeedConfigure getBattleBulletSpeedConfigure()
    {
        return First(gameData._BattleBulletSpeedConfigure);
    }

    public static BattleGrassConfigure getBattleGrassConfigure()
    {
        return First(gameData._BattleGrassConfigure);
    }

    public static BattleBloodConfigure getBattleBloodConfigure()
    {
        return First(gameData._BattleBloodConfigure);
    }

    public static BattleMoreAttackConfigure getBattleMoreAttackConfigure()
    {
        return First(gameData._BattleMoreAttackConfigure);
    }

    public static BattlePetrifactionConfigure getBattlePetrifactionConfigure()
    {
        return First(gameData._BattlePetrifactionConfigure);
    }
    #endregion

    #region game over and rewards
    /// <summary>
    /// Coins for a kill count; counts past the table take its last row.
    /// </summary>
    public static GameOverKillBonusConfigure getGameOverKillBonusConfigure(int killCount)
    {
        // For example, with rows for 1 to 20 kills, 35 kills takes the row for 20.
        return FindOrLast(gameData._GameOverKillBonusConfigure, r => r.kill == killCount.ToString());
    }

    public static GameOverLevelBonusConfigure getGameOverLevelBonusConfigure()
    {
        return First(gameData._GameOverLevelBonusConfigure);
    }

    public static LevelRewardConfig[] getLevelRewardConfigure()
    {
        return gameData._LevelRewardConfig;
    }

    public static LevelExpSkillConfig[] getLevelExpSkillConfig()
    {
        return gameData._LevelExpSkillConfig;
    }

    public static LevelRankSkillConfig[] getLevelRankSkillConfig()
    {
        return gameData._LevelRankSkillConfig;
    }

    public static DoubleKillConfig[] getDoubleKillConfig()
    {
        return gameData._DoubleKillConfig;
    }

    public static List<DemoGiftConfig> getDemoGiftConfig()
    {
        // Returns a new list, so callers can add or remove items without changing the loaded
        // table.
        return new List<DemoGiftConfig>(gameData._DemoGiftConfig);
    }

    public static BoxConfig GetBoxConfig(int id)
    {
        return FindOrFirst(gameData._BoxConfigs, r => r.id == id.ToString());
    }
    #endregion

    #region tasks
    public static TaskConfig[] getTaskConfig()
    {
        return gameData._TaskConfigs;
    }

    public static TaskConfig getTaskConfig(int id)
    {
        // Null for an unknown task ID, unlike the fallback look-ups.
        return Find(gameData._TaskConfigs, r => r.id == id.ToString());
    }

    /// <summary>
    /// The weekly reward of a day, 1 (Monday) to 7 (Sunday).
    /// </summary>
    public static TotalTaskConfig getTotalTaskConfig(int day)
    {
        // A day with no row falls back to the first row.
        return FindOrFirst(gameData._TotalTaskConfigs, r => r.id == day.ToString());
    }
    #endregion

    #region achievements
    // Achievement tables are read by level index, 0 being the first level.
    public static AchievementShootShellCountConfigure getAchievementShootShellCountConfigure(int index)
    {
        // Null past the last achievement level, which callers can treat as all levels done.
        return At(gameData._AchievementShootShellCountConfigure, index);
    }

    public static AchievementReciveCoinCountConfigure getAchievementReciveCoinCountConfigure(int index)
    {
        return At(gameData._AchievementReciveCoinCountConfigure, index);
    }

    public static AchievementKillCountConfigure getAchievementKillCountConfigure(int index)
    {
        return At(gameData._AchievementKillCountConfigure, index);
    }

    public static AchievementGameCountConfigure getAchievementGameCountConfigure(int index)
    {
        return At(gameData._AchievementGameCountConfigure, index);
    }

    public static AchievementKillBestCountConfigure getAchievementKillBestCountConfigure(int index)
    {
        return At(gameData._AchievementKillBestCountConfigure, index);
    }

    public static AchievementAccLoginDayConfigure getAchievementAccLoginDayConfigure(int index)
    {
        return At(gameData._AchievementAccLoginDayConfigure, index);
    }

    public static AchievementUsedSkinCountConfigure getAchievementUsedSkinCountConfigure(int index)
    {
        return At(gameData._AchievementUsedSkinCountConfigure, index);
    }

    public static AchievementNameConfigure getAchievementNameConfigure()
    {
        return First(gameData._AchievementNameConfigure);
    }
    #endregion

    #region texts and tips
    /// <summary>
    /// Text row by its ID, given as a number or a string; null for an unknown ID.
    /// </summary>
    public static TextConfig getTextConfigure(int id)
    {
        // Turns the number into its string form so both overloads share one look-up.
        return getTextConfigure(id.ToString());
    }

    public static TextConfig getTextConfigure(string id)
    {
        // Null for an unknown ID, so callers must check before reading the language columns.
        return Find(gameData._TextConfig, r => r.ID == id);
    }

    public static TipsByOrder getTipsByOrder(string num)
    {
        return Find(gameData._TipsByOrder, r => r.num == num);
    }

    public static int getTipsByOrderCount()
    {
        // Zero when the table is missing, so callers can loop over tip numbers without a null
        // check.
        return gameData._TipsByOrder == null ? 0 : gameData._TipsByOrder.Length;
    }

    public static TipsByRandom getTipsByRandom()
    {
        TipsByRandom[] table = gameData._TipsByRandom;
        if (table == null || table.Length == 0)
        {
            return null;
        }
        // Picks a uniformly random row each call, so repeated calls can return the same tip.
        return table[UnityEngine.Random.Range(0, table.Length)];
    }

    public static string getTipsTime()
    {
        // Reads the first row directly, so the TipsTime table must have at least one row.
        return First(gameData._TipsTime).time;
    }
    #endregion
}
