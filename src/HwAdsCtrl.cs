/*
 * Keeps one banner, one interstitial and one rewarded-video wrapper in static fields and routes
 * show, hide and availability calls to them. SetAdUnit must run for a type before its show calls
 * can do anything. It destroys any existing wrapper for that type, then either builds a new banner
 * or finds the interstitial or rewarded component in the scene and initializes it with the unit
 * id. ShowInterstitial also reports watch, loaded and network state to GameAnalysticCtrl before
 * showing.
 */
using UnityEngine;
using System;

//辅助类
public class HwConstClass
{
    //广告类型
    public enum AdUnitType
    {
        Banner,
        Interstitial,
        RewardedVideo,
    };
}

//广告类
internal static class HwAdsCtrl
{
    //初始化申请广告的类型
    private static HwBannerAd _bannerAd;
    private static HwInterstitialAd _interstitialAd;
    private static HwRewardedVideoAd _rewardedVideoAd;
    /// <summary>
    /// Stays null until SetInterstitialAdsDisplayConditions runs, and OnGamePlayed dereferences it,
    /// so that call must come first.
    /// </summary>
    private static InterstitialAdDisplayConditions _interstitialAdDisplayConditions;

    public static bool AutoLoadAd = true;

    /// <summary>
    /// 设置广告栏类型，HwConstClass
    /// </summary>
    /// <param name="adUnitType"></param>
    /// <param name="adUnit"></param>
    public static void SetAdUnit(HwConstClass.AdUnitType adUnitType, string adUnit)
    {
        // Any type other than Banner or Interstitial, that is RewardedVideo, falls to the default
        // branch.
        switch (adUnitType)
        {
            case HwConstClass.AdUnitType.Banner:
                UpdateBannerAdUnit(adUnit);
                break;
            case HwConstClass.AdUnitType.Interstitial:
                UpdateInterstitialAdUnit(adUnit);
                break;
            default:
                Debug.Log("update rewarded video id");
                UpdateRewardedVideoAdUnit(adUnit);
                break;
        }
    }

    //设置广告的属性条件
    public static void SetInterstitialAdsDisplayConditions(int delayInSecondsBeforeFirstInterstitialAd, int delayInSecondsBetweenInterstitialAds, int maxGamesBetweenInterstitialAds)
    {
        // Each call builds a fresh conditions object, replacing any previous one.
        _interstitialAdDisplayConditions = new InterstitialAdDisplayConditions(delayInSecondsBeforeFirstInterstitialAd, delayInSecondsBetweenInterstitialAds, maxGamesBetweenInterstitialAds);
    }

    //显示
    public static void ShowBanner(Action onBannerDisplayed)
    {
        if (_bannerAd != null)
        {
            // The handler is added, not assigned; the banner clears OnAdShown after its next load
            // event, so it fires once.
            _bannerAd.OnAdShown += onBannerDisplayed;
            _bannerAd.Show();
        }
    }

    //隐藏
    public static void HideBanner()
    {
        if (_bannerAd != null)
        {
            _bannerAd.Hide();
        }
    }

    //是否有Interstitial广告
    internal static bool IsInterstitialAvailable()
    {
        return _interstitialAd != null && _interstitialAd.IsLoaded;
    }

    //弹出Interstitial广告,关闭广告时调用onComplete
    public static void ShowInterstitial(Action onComplete)
    {
        // With 0 the death-interstitial events are logged, with 1 the time-limit-pass ones, and
        // with any other value neither.
        switch (GameAnalysticCtrl.Instance.interId)
        {
            case 0:
                GameAnalysticCtrl.Instance.GA_DeathInterWatch();
                GameAnalysticCtrl.Instance.GA_DeathInterloaded(IsInterstitialAvailable());
                break;
            case 1:
                GameAnalysticCtrl.Instance.GA_TimeLimitPassInterWatch();
                GameAnalysticCtrl.Instance.GA_TimeLimitPassInterloaded(IsInterstitialAvailable());
                break;
        }


        // Network state is reported whether or not an ad is loaded.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GameAnalysticCtrl.Instance.GA_ShowInterNetState(false);
        }
        else
        {
            GameAnalysticCtrl.Instance.GA_ShowInterNetState(true);
        }

        // Same check as IsInterstitialAvailable; when it fails, onComplete is not subscribed, so
        // the caller's callback never runs.
        if (_interstitialAd != null && _interstitialAd.IsLoaded)
        {
            _interstitialAd.OnComplete += onComplete;
            _interstitialAd.Show();
        }
        else
        {
            Debug.Log("interstitial not loaded");
        }
    }

    // 检查是否可显示RV广告
    public static bool IsRewardedVideoAvailable()
    {
        return _rewardedVideoAd != null && _rewardedVideoAd.IsRewardLoaded();
    }

    //展示RV广告
    public static void ShowRewardedVideo(Action<bool> onComplete)
    {
        // When no rewarded video is loaded, the call does nothing and onComplete is never invoked.
        if (_rewardedVideoAd != null && _rewardedVideoAd.IsRewardLoaded())
        {
            _rewardedVideoAd.OnComplete += onComplete;
            _rewardedVideoAd.Show();
        }
    }

    //每次GameOver counter 累加
    public static void OnGamePlayed()
    {
        _interstitialAdDisplayConditions.GamePlayed();
    }

    private static void UpdateBannerAdUnit(string adUnit)
    {
        if (_bannerAd != null)
        {
            // Destroy hides the banner and unregisters its MoPub events, so the old instance stops
            // reacting before a new one is made.
            _bannerAd.Destroy();
            _bannerAd = null;
        }

        // A null or empty id leaves the slot null, which turns the banner show and hide calls into
        // no-ops.
        if (string.IsNullOrEmpty(adUnit))
        {
            Debug.Log("banner ad unit is empty,no banner will be request");
        }
        else
        {
            _bannerAd = new HwBannerAd(adUnit);
        }
    }

    private static void UpdateInterstitialAdUnit(string adUnit)
    {
        if (_interstitialAd != null)
        {
            _interstitialAd.Destroy();
            _interstitialAd = null;
        }

        if (string.IsNullOrEmpty(adUnit))
        {
            Debug.Log("inter ad unit is empty, no inter ad will be request");
        }
        else
        {
            // Unlike the banner, the interstitial is a scene component located by type, not
            // constructed, and its id is set before Init.
            _interstitialAd = UnityEngine.Object.FindObjectOfType<HwInterstitialAd>();
            _interstitialAd.adUnitid = adUnit;
            _interstitialAd.Init();
        }
    }

    private static void UpdateRewardedVideoAdUnit(string adUnit)
    {
        if (_rewardedVideoAd != null)
        {
            _rewardedVideoAd.Destroy();
            _rewardedVideoAd = null;
        }

        if (string.IsNullOrEmpty(adUnit))
        {
            Debug.Log("reward ad unit is empty, no inter ad will be request");
        }
        else
        {
            // Same lookup, then set id, then Init order as the interstitial.
            _rewardedVideoAd = UnityEngine.Object.FindObjectOfType<HwRewardedVideoAd>();
            _rewardedVideoAd.adUnitid = adUnit;
            _rewardedVideoAd.Init();
        }
    }
}
