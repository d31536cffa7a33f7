using System;
using UnityEngine;
using UniRx;

/// <summary>
/// Ad settings and ad control. The static settings are the values the ad server would send
/// (Config_Android.SERVER_URL); no server is asked, so these defaults stand, and
/// GameEvent.onServerFinishEvt is raised once they are in place.
/// The first Instance sets up the MoPub interstitial and rewarded video units through HwAdsCtrl,
/// on the scene's HwInterstitialAd/HwRewardedVideoAd, kept across scene loads.
/// An interstitial is allowed once interInterval seconds have passed since the last ad shown;
/// GameCtrl marks the first entering of a round as shown, so the first one waits as long.
/// </summary>
public class AdMgr
{
    #region settings
    public static AdChannel adChannel = AdChannel.admob;
    /// <summary>
    /// Endless mode offers a revive when kills, level or tasks reach these.
    /// </summary>
    public static int Bigrevivekill = 3;
    public static int Bigrevivelevel = 5;
    public static int Bigrevivetask = 1;
    public static int reviveCount = 1;
    /// <summary>
    /// The results screen offers a revive when kills, level or tasks reach these.
    /// </summary>
    public static int settlementrevivekill = 3;
    public static int settlementrevivelevel = 5;
    public static int settlementrevivetask = 1;
    public static int isInvokeShowGiveup = 1;
    public static float invokeShowGiveUpTime = 3f;
    public static int isShowInterOnFirstEnd = 0;
    /// <summary>
    /// Minutes between two videos shown in place of an interstitial, and how many a day.
    /// </summary>
    public static int lastVedioWatchDis = 3;
    public static int interChangeToVedioTimes = 3;
    public static int isShowSign = 1;
    public static int isShowTajoy = 0;
    public static int isSubscribDiscount = 0;
    public static int GA_Flow_Switch = 0;
    /// <summary>
    /// Player level that unlocks the Christmas mode.
    /// </summary>
    public static int lockLevel = 5;
    /// <summary>
    /// Seconds a prop-mode round lasts.
    /// </summary>
    public static int PorpTimeConfig = 120;
    /// <summary>
    /// Seconds between two interstitials.
    /// </summary>
    public static int interInterval = 30;
    public static int maxGamesBetweenInterstitialAds = 3;
    #endregion

    public static string noAdKey = "noAdKey";

    static AdMgr instance;
    public static AdMgr Instance
    {
        get
        {
            if (instance == null)
            {
                // Set before Init, since the ad units Init starts read Instance back.
                instance = new AdMgr();
                instance.Init();
            }
            return instance;
        }
    }

    public ReactiveProperty<int> LockLevelProperty = new ReactiveProperty<int>(lockLevel);
    public bool isNoInterAd;
    public int interCout;
    /// <summary>
    /// When the last ad was shown, in seconds as GetSecondsByCurrentTime gives them.
    /// </summary>
    public long lastShowAdTime;
    public DateTime Hw_First_Start = DateTime.Now;
    public DateTime Hw_InterStartLoadTime;
    public DateTime Hw_RewardStartLoadTime;

    void Init()
    {
        isNoInterAd = ES2.Exists(noAdKey) && ES2.Load<bool>(noAdKey);
        lastShowAdTime = GetSecondsByCurrentTime();
        // Until the first video loads, requests also report the time since this start.
        PlayerPrefs.SetInt("Hw_Current_Awake", 1);

        // The ad units live as long as the game, like this manager.
        UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.FindObjectOfType<HwInterstitialAd>().gameObject);
        UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.FindObjectOfType<HwRewardedVideoAd>().gameObject);
        HwAdsCtrl.SetInterstitialAdsDisplayConditions(interInterval, interInterval, maxGamesBetweenInterstitialAds);
        HwAdsCtrl.SetAdUnit(HwConstClass.AdUnitType.Interstitial, Config_Android.INTER_ID_MOPUB);
        HwAdsCtrl.SetAdUnit(HwConstClass.AdUnitType.RewardedVideo, Config_Android.REWARD_ID_MOPUB);

        LockLevelProperty.Value = lockLevel;
        GameEvent.onServerFinishEvt.Invoke();
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC.
    /// </summary>
    public static long GetSecondsByCurrentTime()
    {
        return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    public void setLastShowAdTime()
    {
        lastShowAdTime = GetSecondsByCurrentTime();
    }

    public bool CanShowInsert()
    {
        return GetSecondsByCurrentTime() - lastShowAdTime >= interInterval;
    }

    public void ShowInterstitial()
    {
        HwAdsCtrl.ShowInterstitial(null);
    }

    /// <summary>
    /// Counts a finished round for the interstitial pacing.
    /// </summary>
    public void setGameCount()
    {
        HwAdsCtrl.OnGamePlayed();
    }

    /// <summary>
    /// The no-ads purchase, or its restore: saved, and the no-ads buttons hide.
    /// </summary>
    public void ResumeNoAd(bool noAd)
    {
        isNoInterAd = noAd;
        ES2.Save<bool>(noAd, noAdKey);
        if (noAd)
        {
            GameEvent.eventRemoveAd.Invoke();
        }
    }

    public void OnRewardedAd()
    {
        AnalyticsCtrl.PostEvent("Ad", "RewardFinish", Singleton<GameAnalysticCtrl>.Instance.videoId.ToString());
    }

    public void OnRewardPlayFailed()
    {
        AnalyticsCtrl.PostEvent("Ad", "RewardFailed", Singleton<GameAnalysticCtrl>.Instance.videoId.ToString());
    }

    public void AnalysticPurchase(string orderId, string price)
    {
        AnalyticsCtrl.PostEvent("Purchase", orderId, price);
    }
}
