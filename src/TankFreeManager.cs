/*
 * Tracks free trials of the tanks in the demo gift config: which tank is on trial, when the trial
 * began, and a one-hour purchase-offer window for a tried tank. Init must run first, because it
 * builds the lookup tables, restores the offer flag and window start, and hooks game over.
 * StartInit then creates one price Text per tank under a persistent holder and registers each for
 * price updates. Trials last 120 seconds, and OnCloseGame saves the offered tank and the window
 * start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TankFreeManager : Singleton<TankFreeManager>
{
    /// <summary>
    /// 是否正在试玩
    /// </summary>
    public bool isFreePlay;
    /// <summary>
    /// 当前试玩的坦克
    /// </summary>
    public int demoTankId;

    /// <summary>
    /// A plain static delegate that TankFreeCtrl sets, so assigning null drops every handler.
    /// </summary>
    public static Action tanFreeBuySuccessEvent;

    /// <summary>
    /// 记录所有本地化货币
    /// </summary>
    public Dictionary<int, DemoGiftInfo> demoGoodInfoDic;

    /// <summary>
    /// Keyed by tank id and filled by StartInit. Until then, the price getters below return null.
    /// </summary>
    Dictionary<int, Text> demoTxtDic;

    public List<int> demoTankIdList;

    GameObject demoBar;

    public int mainDemoTankId;

    public DateTime startFreeTime = default(DateTime);

    public int initTankId = 1003;

    /// <summary>
    /// Trial length in seconds, used by IsFreePlayFinish and OnGameOver.
    /// </summary>
    int freeTime = 120;

    DateTime _startTiming = default(DateTime);

    public DateTime startTiming { get { return _startTiming; } set { _startTiming = value; } }

    /// <summary>
    /// Offer window length in seconds, checked in Init. TankFreeCtrl counts its own 3600.
    /// </summary>
    public float showTime = 3600;

    private TankFreeManager() { }

    bool _isShowMain;
    /// <summary>
    /// 过了免费试玩时间之后计时
    /// </summary>
    public bool isShowMain { get { return _isShowMain; } private set { _isShowMain = value; } }

    bool _isShowStart;

    public bool isShowStart { get { return _isShowStart; } set { _isShowStart = value; } }

    public void Init()
    {
        isFreePlay = false;
        // Every branch below overwrites this loaded value from startTiming.
        isShowMain = Singleton<TjTools>.Instance.LoadES2("isShowMain", false);
        GameEvent.evtGameOver.AddListener(OnGameOver);
        demoTxtDic = new Dictionary<int, Text>();
        demoGoodInfoDic = new Dictionary<int, DemoGiftInfo>();
        demoTankIdList = new List<int>();
        foreach (var demoGift in MyInfoData.getDemoGiftConfig())
        {
            // Dictionary.Add throws on a repeated tankID, and int.Parse throws on one that is not
            // a number.
            demoGoodInfoDic.Add(int.Parse(demoGift.tankID),
                new DemoGiftInfo(demoGift.localPrice, demoGift.rewardCoinCout, demoGift.rewardGemCount, demoGift.goodID));
            demoTankIdList.Add(int.Parse(demoGift.tankID));
        }

        demoBar = new GameObject();
        demoBar.name = "demoBar";
        // Keeps the price Text objects alive across scene loads.
        GameObject.DontDestroyOnLoad(demoBar);
        mainDemoTankId = Singleton<TjTools>.Instance.LoadES2("mainDemoTankId", 1004);

        if (ES2.Exists("startTiming"))
        {
            startTiming = ES2.Load<DateTime>("startTiming");
            // The offer resumes only if the saved start is set and under showTime seconds old. A
            // start 3000 s ago resumes it, and one 4000 s ago does not.
            if (startTiming != default(DateTime) && Singleton<TjTools>.Instance.GetSeconds(startTiming, DateTime.Now) < showTime)
            {
                isShowMain = true;
            }
            else
            {
                isShowMain = false;
            }
        }
        else
        {
            isShowMain = false;
        }
        isShowStart = isShowMain;
    }

    public void StartInit()
    {
        for (int i = 0; i < demoTankIdList.Count; i++)
        {
            // Must run after Init and only once, because a second pass throws on demoTxtDic.Add
            // for ids already present.
            Text nt = new GameObject().AddComponent<Text>();
            nt.name = string.Format("tank{0}", demoTankIdList[i]);
            nt.text = demoGoodInfoDic[demoTankIdList[i]].localPrice; ;
            nt.transform.SetParent(demoBar.transform);
            demoTxtDic.Add(demoTankIdList[i], nt);
            BuyTokenUICtrl.buyShowInfoList.Add(new BuyShowInfo(nt, demoGoodInfoDic[demoTankIdList[i]].goodId));
        }
    }

    public string GetCurrentDemoGoodId()
    {
        if (demoGoodInfoDic.ContainsKey(demoTankId))
        {
            return demoGoodInfoDic[demoTankId].goodId;
        }

        return string.Empty;
    }

    public DemoGiftInfo GetCurrentDemoInfo()
    {
        if (demoGoodInfoDic.ContainsKey(demoTankId))
        {
            return demoGoodInfoDic[demoTankId];
        }

        return null;
    }

    public DemoGiftInfo GetMainDemoInfo()
    {
        if (demoGoodInfoDic.ContainsKey(mainDemoTankId))
        {
            return demoGoodInfoDic[mainDemoTankId];
        }

        return null;
    }

    public Text GetCurrentPriceTxt()
    {
        if (demoTxtDic.ContainsKey(demoTankId))
        {
            return demoTxtDic[demoTankId];
        }

        return null;
    }

    public Text GetCurrentMainPriceTxt()
    {
        if (demoTxtDic.ContainsKey(mainDemoTankId))
        {
            return demoTxtDic[mainDemoTankId];
        }
        return null;
    }

    public void SetIsShowMain(bool bl)
    {
        // Saved at once. Clearing the flag while the trial tank is the offered tank moves
        // startTiming to a fixed past instant, so OnCloseGame saves a non-default value that the
        // next Init treats as expired.
        isShowMain = bl;
        ES2.Save(isShowMain, "isShowMain");
        if (!bl && demoTankId == mainDemoTankId)
        {
            startTiming = new DateTime(2018, 8, 8);
        }
    }

    public void UpdateCurrentDemoTankInfo(int tankId)
    {
        // Choosing any unowned tank restarts startFreeTime, even if it is not a demo tank.
        if (!GlobalPersistanceData.GetTankCommodity(tankId).Owned.Value)
        {
            startFreeTime = DateTime.Now;
        }

        // Only unowned demo tanks start a trial and record demoTankId. Any other choice clears
        // isFreePlay but keeps the previous demoTankId.
        if (demoTankIdList.Contains(tankId) && !GlobalPersistanceData.GetTankCommodity(tankId).Owned.Value)
        {
            Debug.LogError("开始试玩：" + tankId);
            startFreeTime = DateTime.Now;
            isFreePlay = true;
            demoTankId = tankId;
        }
        else
        {
            isFreePlay = false;
        }
    }

    public void OnGameOver(GameOverOperationType operate)
    {
        // On a restart with no trial active and more than 120 seconds since startFreeTime, the
        // selected tank reverts to initTankId.
        if (operate == GameOverOperationType.restart && !isFreePlay && Singleton<TjTools>.Instance.GetSeconds(startFreeTime, DateTime.Now) > freeTime)
        {
            GlobalPersistanceData.SetMyCurrentTankID(initTankId);
        }
    }

    /// <summary>
    /// 试玩是否完毕
    /// </summary>
    /// <returns></returns>
    public bool IsFreePlayFinish()
    {
        // True only during a trial that has passed 120 seconds, for example 121 seconds after
        // selecting the tank.
        if (isFreePlay && Singleton<TjTools>.Instance.GetSeconds(startFreeTime, DateTime.Now) > freeTime)
        {
            Debug.Log(Singleton<TjTools>.Instance.GetSeconds(startFreeTime, DateTime.Now) + "  " + startFreeTime);
            return true;
        }
        return false;
    }

    public bool isFreeTank(int tankId)
    {
        return demoTankIdList.Contains(tankId);
    }

    /// <summary>
    /// 标记正在试玩的坦克
    /// </summary>
    public void MarkCurrentFreeTank()
    {
        // The offered tank changes only when no offer is running, so trying a second tank inside
        // an open window keeps the first one.
        if (!isShowMain) mainDemoTankId = demoTankId;
        SetIsShowMain(true);
    }

    public void OnCloseGame()
    {
        ES2.Save(mainDemoTankId, "mainDemoTankId");
        // A default startTiming is never written, so any value saved earlier stays on disk.
        if (startTiming != default(DateTime))
        {
            ES2.Save(startTiming, "startTiming");
        }
    }
}

public class DemoGiftInfo
{
    public string localPrice;
    public int rewardCoinCount, rewardGemCount;

    public string goodId;
    /// <summary>
    /// Config counts arrive as strings and are parsed here, and a count that is not a number
    /// throws.
    /// </summary>
    public DemoGiftInfo(string _localPrice, string _rewardCoinCount, string _rewardGemCount, string _goodId)
    {
        localPrice = _localPrice;
        rewardCoinCount = int.Parse(_rewardCoinCount);
        rewardGemCount = int.Parse(_rewardGemCount);
        goodId = _goodId;
    }
}
