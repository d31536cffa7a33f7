/*
 * Decides, each time an interstitial is due, whether to show it or swap in a rewarded video, and
 * keeps the daily counters that cap the swaps. Init restores the counters saved by OnCloseGame
 * when the stored day is not behind today and otherwise resets them; ShowInter applies the skip
 * rules and then asks IsChangeToVedio to choose. One lazily created instance holds this state
 * between calls.
 */
using UnityEngine;
using System;

public class InterChangeToVedio
{
    /// <summary>
    /// 是否是第二天的了
    /// </summary>
    public  bool isSecondDay;

    public bool isFirst;

    static InterChangeToVedio _instance;
    public static InterChangeToVedio Instace {

        get {

            if (_instance == null)
            {

                _instance = new InterChangeToVedio();

            }
            return _instance;
        
        }
    
    }

    /// <summary>
    /// 今天播放视频的次数
    /// </summary>
    public int todayWatchVedio;

    /// <summary>
    /// 距离上次播放信息的时间
    /// </summary>
    int lastVedioDisSecond;
    /// <summary>
    /// 上次播放视频的时间
    /// </summary>
    public DateTime lastPlayVedioTime;

    /// <summary>
    /// 今天可以替换视频的次数
    /// </summary>
    int todayChangeTimes;

    /// <summary>
    ///上次播放时间
    /// </summary>
    DateTime lastPlayTime;

    /// <summary>
    /// 启动游戏的时间
    /// </summary>
    public DateTime  fistrEnterGame;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        isFirst = true;
        isSecondDay = false;
        //读取上次玩的时间
        lastPlayTime = Singleton<TjTools>.Instance.LoadES2<DateTime>("lastPlayTime", new DateTime());
        // Saved counters are restored only when the current year, month and day are each no
        // greater than the stored ones. Example within one month: stored day 5 and today day 5
        // restore them; today day 6 fails the day check, so execution falls through to the reset
        // below and isSecondDay becomes true.
        if (DateTime.Now.Year <= lastPlayTime.Year)
        {
            if (DateTime.Now.Month <= lastPlayTime.Month)
            {
                if (DateTime.Now.Day <= lastPlayTime.Day)
                {
                    //读取播放次数
                    todayWatchVedio = Singleton<TjTools>.Instance.LoadES2<int>("todayWatchVedio", 0);
                    todayChangeTimes = Singleton<TjTools>.Instance.LoadES2<int>("todayChangeTimes", 0);
                    lastPlayVedioTime = Singleton<TjTools>.Instance.LoadES2<DateTime>("lastPlayVedioTime", new DateTime());
                    return;
                }
            }
        }
        isSecondDay = true;

        todayWatchVedio = 0;
        todayChangeTimes = 0;
        lastPlayVedioTime = new DateTime(2016, 8, 8);
        



    }
    /// <summary>
    /// 是否是替换视频
    /// </summary>
    /// <returns></returns>
    public bool IsChangeToVedio()
    {
        // Seconds since the last video. With AdMgr.lastVedioWatchDis at 3, a swap needs at least
        // 180 seconds both since fistrEnterGame and since the last video, plus fewer than 10
        // videos today, todayChangeTimes below AdMgr.interChangeToVedioTimes, and video slot 8
        // playable.
        lastVedioDisSecond =(int) Singleton<TjTools>.Instance.GetSeconds(lastPlayVedioTime, DateTime.Now);
        Debug.LogErrorFormat("IsVideoADPlayable{0}:{1}<3;{2}>{3};{4}>{5};{6}<{7}", IAP_Ad.GetIsVideoADPlayable(8),todayWatchVedio, (int)Singleton<TjTools>.Instance.GetSeconds(fistrEnterGame,DateTime.Now) ,AdMgr.lastVedioWatchDis*60, lastVedioDisSecond, AdMgr.lastVedioWatchDis * 60, todayChangeTimes, AdMgr.interChangeToVedioTimes);
        if (IAP_Ad.GetIsVideoADPlayable(8) &&
             todayWatchVedio < 10

            && (int)Singleton<TjTools>.Instance.GetSeconds(fistrEnterGame, DateTime.Now) >= AdMgr.lastVedioWatchDis*60
            &&lastVedioDisSecond >=AdMgr.lastVedioWatchDis*60
            
            && todayChangeTimes <AdMgr.interChangeToVedioTimes
           )
        {

            return true;

        }
        return false;



    }

    /// <summary>
    /// 显示插屏
    /// </summary>
    public void ShowInter()
    {
        // Any of these skips the ad entirely: the no-interstitial flag, an active subscription,
        // AdMgr refusing, or the first game over while isShowInterOnFirstEnd is 0.
        if (AdMgr.Instance.isNoInterAd ||
            SubscriptionCtrl.isSubcrib||
            !AdMgr.Instance.CanShowInsert() ||
            (AdMgr.isShowInterOnFirstEnd==0 && GameOverUIController.isFirstGameOver))
        {
            return;

        }
        if (IsChangeToVedio())
        {
            MyLog.DebugLog("ShowInter:播放视频", MyLog.LogColor.yellow);
            Singleton<GameAnalysticCtrl>.Instance.videoId =1;
            // Counting the swap here is what enforces the AdMgr.interChangeToVedioTimes cap.
            todayChangeTimes++;
            IAP_Ad.ShowAD(new IAP_Ad.AdCallBackCommon(null, null),null);
        }
        else {
            if (AdMgr.Instance != null)
            {
                FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("z");

                MyLog.DebugLog("ShowInter:播放插屏", MyLog.LogColor.yellow);
                AdMgr.Instance.ShowInterstitial();
            }
        }
    }


    public void OnCloseGame()
    {

        //保存视频的播放次数
        ES2.Save<int>(todayWatchVedio, "todayWatchVedio");
        ES2.Save<DateTime>(lastPlayVedioTime, "lastPlayVedioTime");
        ES2.Save<int>(todayChangeTimes, "todayChangeTimes");


    }
}
