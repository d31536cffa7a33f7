/*
 * Backs up and restores game progress through native key-value functions linked into the app (the
 * "__Internal" imports), always exchanging plain integers under fixed string keys. SaveAllData
 * gathers local values from ES2, PlayerBufferCtrl and PlayerInfoSystem, writes them with the int
 * setter, and only then calls the native synchronize once. SynchronizeData runs the other way: it
 * synchronizes first, then reads each key and pushes the values into PlayerBufferCtrl,
 * PlayerInfoSystem, GlobalPersistanceData, AdMgr and ES2. Both directions depend on the same key
 * names, so renaming a key on one side without the other makes restores fall back to whatever the
 * getter returns for an unknown key. Booleans and unlock flags are encoded as numbers because only
 * int writes are made.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Entitas;



/// <summary>
/// 储存 iCloud 资料
/// </summary>
public static class SomeClass
{
    // 从 C++ 端映射到 C# 端
    [DllImport("__Internal")]
    private static extern void iCloudKV_Synchronize();
    /// <summary>
    /// Every value this class saves goes through this setter; the extern signatures take string
    /// keys and 32-bit int values.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void iCloudKV_SetInt(string key, int value);

    [DllImport("__Internal")]
    private static extern void iCloudKV_SetFloat(string key, float value);

    [DllImport("__Internal")]
    private static extern int iCloudKV_GetInt(string key);

    [DllImport("__Internal")]
    private static extern float iCloudKV_GetFloat(string key);

    [DllImport("__Internal")]
    private static extern void iCloudKV_Reset();


    /// <summary>
    /// Records one tank as owned. The key is the id as decimal text and the stored value is the id
    /// itself, e.g. tank 2003 is written as key "2003" with value 2003. Only the 28 ids in the
    /// groups 1001-1007, 2001-2007, 3001-3007 and 4001-4007 have cases; any other id is logged and
    /// then ignored. Nothing in this class writes 0 to a tank key, so a tank stays recorded once
    /// saved.
    /// </summary>
    public static void SaveTankData(int id)
    {
        
        Debug.Log("Icloud Save tank" + id);

        switch (id)
        {
            case 1001:
                iCloudKV_SetInt("1001",id);
                break;
            case 1002:
                iCloudKV_SetInt("1002", id);
                break;
            case 1003:
                iCloudKV_SetInt("1003", id);
                break;
            case 1004:
                iCloudKV_SetInt("1004", id);
                break;
            case 1005:
                iCloudKV_SetInt("1005", id);
                break;
            case 1006:
                iCloudKV_SetInt("1006", id);
                break;
            case 1007:
                iCloudKV_SetInt("1007", id);
                break;

            case 2001:
                iCloudKV_SetInt("2001", id);
                break;
            case 2002:
                iCloudKV_SetInt("2002", id);
                break;
            case 2003:
                iCloudKV_SetInt("2003", id);
                break;
            case 2004:
                iCloudKV_SetInt("2004", id);
                break;
            case 2005:
                iCloudKV_SetInt("2005", id);
                break;
            case 2006:
                iCloudKV_SetInt("2006", id);
                break;
            case 2007:
                iCloudKV_SetInt("2007", id);
                break;

            case 3001:
                iCloudKV_SetInt("3001", id);
                break;
            case 3002:
                iCloudKV_SetInt("3002", id);
                break;
            case 3003:
                iCloudKV_SetInt("3003", id);
                break;
            case 3004:
                iCloudKV_SetInt("3004", id);
                break;
            case 3005:
                iCloudKV_SetInt("3005", id);
                break;
            case 3006:
                iCloudKV_SetInt("3006", id);
                break;
            case 3007:
                iCloudKV_SetInt("3007", id);
                break;


            case 4001:
                iCloudKV_SetInt("4001", id);
                break;
            case 4002:
                iCloudKV_SetInt("4002", id);
                break;
            case 4003:
                iCloudKV_SetInt("4003", id);
                break;
            case 4004:
                iCloudKV_SetInt("4004", id);
                break;
            case 4005:
                iCloudKV_SetInt("4005", id);
                break;
            case 4006:
                iCloudKV_SetInt("4006", id);
                break;
            case 4007:
                iCloudKV_SetInt("4007", id);
                break;
        }
       

    }
    /// <summary>
    /// Restores everything SaveAllData wrote, in a fixed order: buffers, experience, tanks, no-ad
    /// flag, gems, coins, then skills, and finally reports completion to the settings screen.
    /// </summary>
    public static void SynchronizeData()
    {
        Debug.Log("Icloud Synchronize tank");
        // The synchronize call comes before any read, so every read below happens after the store
        // has been asked to refresh.
        iCloudKV_Synchronize();

        // Buffers and experience are restored before the tank checks; SynchronizeBufferDate may
        // return early without affecting the rest of this method.
        SynchronizeBufferDate();
        SynchronizePlayerInfoDate();
        // A tank counts as owned only when the stored value equals its own id, e.g. key "1001"
        // must hold 1001; 0 or any other number skips that tank. Tanks are only ever unlocked
        // here, never locked, so local unlocks survive a restore.
        if (iCloudKV_GetInt("1001") == 1001)
        {
            Debug.Log("Icloud Synchronize tank  1001");
            GlobalPersistanceData.UnlockTank111(1001);
        }
        if (iCloudKV_GetInt("1002") == 1002)
        {
            Debug.Log("Icloud Synchronize tank  1002");
            GlobalPersistanceData.UnlockTank111(1002);
        }
        if (iCloudKV_GetInt("1003") == 1003)
        {
            Debug.Log("Icloud Synchronize tank  1003");
            GlobalPersistanceData.UnlockTank111(1003);
        }
        if (iCloudKV_GetInt("1004") == 1004)
        {
            Debug.Log("Icloud Synchronize tank  1004");
            GlobalPersistanceData.UnlockTank111(1004);
        }
        if (iCloudKV_GetInt("1005") == 1005)
        {
            GlobalPersistanceData.UnlockTank111(1005);
        }
        if (iCloudKV_GetInt("1006") == 1006)
        {
            GlobalPersistanceData.UnlockTank111(1006);
        }
        if (iCloudKV_GetInt("1007") == 1007)
        {

            GlobalPersistanceData.UnlockTank111(1007);
        }



        if (iCloudKV_GetInt("2001") == 2001)
        {
            GlobalPersistanceData.UnlockTank111(2001);
        }
        if (iCloudKV_GetInt("2002") == 2002)
        {
            GlobalPersistanceData.UnlockTank111(2002);
        }
        if (iCloudKV_GetInt("2003") == 2003)
        {
            GlobalPersistanceData.UnlockTank111(2003);
        }
        if (iCloudKV_GetInt("2004") == 2004)
        {
            GlobalPersistanceData.UnlockTank111(2004);
        }
        if (iCloudKV_GetInt("2005") == 2005)
        {
            GlobalPersistanceData.UnlockTank111(2005);
        }
        if (iCloudKV_GetInt("2006") == 2006)
        {
            GlobalPersistanceData.UnlockTank111(2006);
        }
        if (iCloudKV_GetInt("2007") == 2007)
        {

            GlobalPersistanceData.UnlockTank111(2007);
        }


        if (iCloudKV_GetInt("3001") == 3001)
        {
            GlobalPersistanceData.UnlockTank111(3001);
        }
        if (iCloudKV_GetInt("3002") == 3002)
        {
            GlobalPersistanceData.UnlockTank111(3002);
        }
        if (iCloudKV_GetInt("3003") == 3003)
        {
            GlobalPersistanceData.UnlockTank111(3003);
        }
        if (iCloudKV_GetInt("3004") == 3004)
        {
            GlobalPersistanceData.UnlockTank111(3004);
        }
        if (iCloudKV_GetInt("3005") == 3005)
        {
            GlobalPersistanceData.UnlockTank111(3005);
        }
        if (iCloudKV_GetInt("3006") == 3006)
        {
            GlobalPersistanceData.UnlockTank111(3006);
        }
        if (iCloudKV_GetInt("3007") == 3007)
        {

            GlobalPersistanceData.UnlockTank111(3007);
        }


        if (iCloudKV_GetInt("4001") == 4001)
        {
            GlobalPersistanceData.UnlockTank111(4001);
        }
        if (iCloudKV_GetInt("4002") == 4002)
        {
            GlobalPersistanceData.UnlockTank111(4002);
        }
        if (iCloudKV_GetInt("4003") == 4003)
        {
            GlobalPersistanceData.UnlockTank111(4003);
        }
        if (iCloudKV_GetInt("4004") == 4004)
        {
            GlobalPersistanceData.UnlockTank111(4004);
        }
        if (iCloudKV_GetInt("4005") == 4005)
        {
            GlobalPersistanceData.UnlockTank111(4005);
        }
        if (iCloudKV_GetInt("4006") == 4006)
        {
            GlobalPersistanceData.UnlockTank111(4006);
        }
        if (iCloudKV_GetInt("4007") == 4007)
        {

            GlobalPersistanceData.UnlockTank111(4007);
        }

        // The no-ad flag was saved as 1 or 0; any nonzero value restores it as true, 0 as false.
        AdMgr.Instance.ResumeNoAd(iCloudKV_GetInt(AdMgr.noAdKey) == 0 ? false : true);
        Debug.Log("Icloud Synchronize tank is ok");


        // Gem and coin counts are passed on exactly as read, with no floor or zero check, unlike
        // the skill levels below.
        GlobalPersistanceData.ResumeGem(iCloudKV_GetInt("GemCount"));
        Debug.Log("Icloud Synchronize Gem" + iCloudKV_GetInt("GemCount"));
        GlobalPersistanceData.ResumeCoin(iCloudKV_GetInt("CoinCount"));
        Debug.Log("Icloud Synchronize Coin" + iCloudKV_GetInt("CoinCount"));
        Debug.Log("Icloud Synchronize Coin is ok");

        // A stored skill level of 0 is saved to ES2 as 1, making 1 the lowest level a restore can
        // produce; e.g. a stored SkillShield of 0 saves Shield = 1, while 4 saves 4. Note the ES2
        // key names drop the "Skill" prefix used in the store.
        ES2.Save(iCloudKV_GetInt("SkillCharge") == 0 ? 1 : iCloudKV_GetInt("SkillCharge"), "Charge");
        ES2.Save(iCloudKV_GetInt("SkillShield") == 0 ? 1 : iCloudKV_GetInt("SkillShield"), "Shield");
        ES2.Save(iCloudKV_GetInt("SkillSpeedUp") == 0 ? 1 : iCloudKV_GetInt("SkillSpeedUp"), "SpeedUp");
        ES2.Save(iCloudKV_GetInt("SkillxuliFire") == 0 ? 1 : iCloudKV_GetInt("SkillxuliFire"), "xuliFire");

        Debug.Log("Icloud Synchronize Skill is ok");

        // In-memory levels are taken from the ES2 keys just written, so these loads must stay
        // after the four saves above.
        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel.Value = ES2.Load<int>("Charge");
        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel.Value= ES2.Load<int>("Shield");
        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel.Value = ES2.Load<int>("SpeedUp");
        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel.Value = ES2.Load<int>("xuliFire");

        Debug.Log("charge: "+ GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel);
        Debug.Log("Shield: " + GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel);
        Debug.Log("SpeedUp: " + GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel);
        Debug.Log("xuliFire: " + GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel);

        // Any level still 0 after the load is raised to 1 in memory only; the ES2 copies written
        // above are not touched here.
        if (GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel.Value == 0)
        {
            GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel.Value = 1;
        }
        if (GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel.Value == 0)
        {
            GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel.Value = 1;
        }

        if (GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel.Value == 0)
        {
            GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel.Value = 1;
        }

        if (GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel.Value == 0)
        {
            GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel.Value = 1;
        }

        // The status text appears only when every step above finished; an exception in any earlier
        // call would leave it unset.
        SettingsCtrl.Instance.SaveInfoText("Restore Complete");
        Debug.Log("Icloud Synchronize tank  complete");
    }

    /// <summary>
    /// Saves current experience under "playerExp", the same key SynchronizePlayerInfoDate reads
    /// back.
    /// </summary>
    static void SaveLevelDate()
    {
        iCloudKV_SetInt("playerExp", PlayerInfoSystem.playerExp.Value);
    }

    /// <summary>
    /// Sets experience to whatever int the store returns for "playerExp", with no comparison
    /// against the local value, so a lower stored value replaces a higher local one.
    /// </summary>
    static void SynchronizePlayerInfoDate()
    {
        PlayerInfoSystem.SetplayerExp(iCloudKV_GetInt("playerExp"));
    }



    /// <summary>
    /// Writes six entries, one per buffer (exp, coin, gem) and multiplier (doubleTimes, fivetimes).
    /// Each entry holds the buffer's value for that multiplier, or 0 when the multiplier key is
    /// absent; e.g. a coin buffer holding only fivetimes = 3 writes 3 under fiveTimesCoinKey and 0
    /// under doubleCoinKey. Those zeros are what SynchronizeBufferDate later passes back to the Add
    /// methods.
    /// </summary>
    static void SaveBufferDate()
    {

        if (PlayerBufferCtrl.Instance.expBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes))
        {
            iCloudKV_SetInt(PlayerBufferCtrl.doubleExpKey, PlayerBufferCtrl.Instance.expBuffer.Value[2]);
        }
        else
        {
            iCloudKV_SetInt(PlayerBufferCtrl.doubleExpKey, 0);

        }

        if (PlayerBufferCtrl.Instance.coinBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes))
        {
            iCloudKV_SetInt(PlayerBufferCtrl.doubleCoinKey, PlayerBufferCtrl.Instance.coinBuffer.Value[2]);
        }
        else
        {
            iCloudKV_SetInt(PlayerBufferCtrl.doubleCoinKey, 0);
        }

        if (PlayerBufferCtrl.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes))
        {
            iCloudKV_SetInt(PlayerBufferCtrl.doubleGemKey, PlayerBufferCtrl.Instance.gemBuffer.Value[2]);
        }
        else
        {
            iCloudKV_SetInt(PlayerBufferCtrl.doubleGemKey, 0);

        }


        // The fivetimes block mirrors the doubleTimes one above, checking the same three buffers
        // in the same order.
        if (PlayerBufferCtrl.Instance.expBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes))
        {
            iCloudKV_SetInt(PlayerBufferCtrl.fiveTimesExpKey, PlayerBufferCtrl.Instance.expBuffer.Value[PlayerBufferCtrl.fivetimes]);
        }
        else
        {
            iCloudKV_SetInt(PlayerBufferCtrl.fiveTimesExpKey, 0);
        }

        if (PlayerBufferCtrl.Instance.coinBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes))
        {
            iCloudKV_SetInt(PlayerBufferCtrl.fiveTimesCoinKey, PlayerBufferCtrl.Instance.coinBuffer.Value[PlayerBufferCtrl.fivetimes]);

        }
        else
        {
            iCloudKV_SetInt(PlayerBufferCtrl.fiveTimesCoinKey, 0);
        }

        if (PlayerBufferCtrl.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes))
        {
            iCloudKV_SetInt(PlayerBufferCtrl.fiveTimesGemKey, PlayerBufferCtrl.Instance.gemBuffer.Value[PlayerBufferCtrl.fivetimes]);
        }
        else
        {
            iCloudKV_SetInt(PlayerBufferCtrl.fiveTimesGemKey, 0);
        }




    }

    /// <summary>
    /// Restores buffers only when the local coin buffer has no keys at all; if it holds any entry
    /// the method returns before exp or gem buffers are touched, so local buffers are never mixed
    /// with stored ones by this method.
    /// </summary>
    static void SynchronizeBufferDate()
    {
        if(PlayerBufferCtrl.Instance.coinBuffer.Value.Keys.Count > 0) {
            Debug.Log("没有卸载,buffer数据不需要");
            return;
        }

        //recover double data;
        PlayerBufferCtrl.Instance.AddCoinBufffer(PlayerBufferCtrl.doubleTimes,iCloudKV_GetInt(PlayerBufferCtrl.doubleCoinKey));

        // Each Add call receives the stored count even when it is 0, which is the value
        // SaveBufferDate writes when that multiplier had no entry.
        PlayerBufferCtrl.Instance.AddExpBuffer(PlayerBufferCtrl.doubleTimes,iCloudKV_GetInt(PlayerBufferCtrl.doubleExpKey));
        PlayerBufferCtrl.Instance.AddGemBufffer(PlayerBufferCtrl.doubleTimes, iCloudKV_GetInt(PlayerBufferCtrl.doubleGemKey));

        // The fivetimes entries are added after the doubleTimes ones, for coin, exp and gem in
        // that order.
        PlayerBufferCtrl.Instance.AddCoinBufffer(PlayerBufferCtrl.fivetimes, iCloudKV_GetInt(PlayerBufferCtrl.fiveTimesCoinKey));

        PlayerBufferCtrl.Instance.AddExpBuffer(PlayerBufferCtrl.fivetimes, iCloudKV_GetInt(PlayerBufferCtrl.fiveTimesExpKey));
        PlayerBufferCtrl.Instance.AddGemBufffer(PlayerBufferCtrl.fivetimes, iCloudKV_GetInt(PlayerBufferCtrl.fiveTimesGemKey));

        Debug.Log("buffer数据恢复完毕");

    }

    /// <summary>
    /// Copies all local progress into the store: owned tanks, skill levels, the no-ad flag,
    /// buffers, experience, gems and coins, and commits them with a single synchronize call after
    /// every write.
    /// </summary>
    public static void SaveAllData()
    {

            Debug.Log("Icloud Save gem "+ES2.Load<int>("MyGem"));

            Debug.Log("Icloud Save Start");

            //保存tank信息
            if (ES2.Exists("AllTanks"))
            {
                // Only tanks marked true are sent to SaveTankData; false entries are skipped
                // rather than written as 0.
                Dictionary<int, bool> isOnTanksData = new Dictionary<int, bool>();
                isOnTanksData = ES2.LoadDictionary<int, bool>("AllTanks");

                foreach (KeyValuePair<int, bool> tankData in isOnTanksData)
                {
                    if (tankData.Value)
                    {
                        SomeClass.SaveTankData(tankData.Key);
                    }

                }
            }

            //保存skill信息
            if (ES2.Exists("Charge"))
            {
                // Each skill key is written only when its ES2 key exists, so a skill never saved
                // locally leaves the stored value unchanged, and a restore then maps a 0 there to
                // level 1.
                iCloudKV_SetInt("SkillCharge", ES2.Load<int>("Charge"));
                Debug.Log("SkillCharge" + ES2.Load<int>("Charge"));
            }
            if (ES2.Exists("Shield"))
            {
                
                iCloudKV_SetInt("SkillShield", ES2.Load<int>("Shield"));
            }
            if (ES2.Exists("SpeedUp"))
            {
                iCloudKV_SetInt("SkillSpeedUp", ES2.Load<int>("SpeedUp"));
            }
            if (ES2.Exists("xuliFire"))
            {
                iCloudKV_SetInt("SkillxuliFire", ES2.Load<int>("xuliFire"));
            }

            //去广告保存
            if (ES2.Exists(AdMgr.noAdKey))
            {

                // The bool is encoded as 1 for true and 0 for false, matching the nonzero test in
                // SynchronizeData.
                iCloudKV_SetInt(AdMgr.noAdKey, ES2.Load<bool>(AdMgr.noAdKey)==true?1:0);
            }

            //保存buffer数据
            SaveBufferDate();

            //保存等级
            SaveLevelDate();


            //保存gem 信息
            iCloudKV_SetInt("GemCount", ES2.Load<int>("MyGem"));
            // Gems and coins are written on every save, after buffers and experience and just
            // before the commit.
            Debug.Log("Icloud Save gem " + ES2.Load<int>("MyGem"));
            //保存coin信息
            iCloudKV_SetInt("CoinCount", ES2.Load<int>("MyCoin"));
            Debug.Log("Icloud Save Coin " + ES2.Load<int>("MyCoin"));
            //提交保存
            iCloudKV_Synchronize();

            Debug.Log("Icloud Save complete");
        // The status text is set once the synchronize call returns, whatever the native side did
        // with the data.
        SettingsCtrl.Instance.SaveInfoText("Save complete");
    }
}
