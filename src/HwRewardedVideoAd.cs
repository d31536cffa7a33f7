/*
 * Wraps one rewarded video unit on the Android MoPub plugin. Init subscribes this instance's
 * handlers, plus a shared IAP_Ad.OnAdLoaded listener, to the static MoPubManager rewarded events
 * and, with AutoLoadAd, starts loading. Show plays the ad, and the reward, failed-to-play and
 * closed events all lead into Complete. Complete reloads, passes the result to OnComplete once and
 * tells AdMgr. The PlayerPrefs key "Hw_Current_Awake" marks the session's first load so its timing
 * goes to separate analytics, and rewardReceived ties a reward to the close event that follows it.
 */
using System;
using System.Linq;
using UnityEngine;

public class HwRewardedVideoAd : MonoBehaviour
{
    public Action<bool> OnComplete;
    public Action OnAdLoaded;
    public Action OnAdFailed;
    static bool rewardedVideoInit;
    private string[] _rewardedVideoAdUnits = new string[1];
    public string adUnitid;
    /// <summary>
    /// Fallback answer for IsRewardLoaded when the plugin query throws. The loaded event sets it,
    /// and a request or a show clears it.
    /// </summary>
    protected bool isLoaded;
    /// <summary>
    /// Set by the reward event and read by the closed event. If it is true, the close only resets
    /// it. If it is false, the close reports Complete(false).
    /// </summary>
    private bool rewardReceived;
    #region ads listeners
    /// <summary>
    /// Static cache of the IAP_Ad.OnAdLoaded delegate. Each instance's Init adds this same delegate
    /// object to the loaded event.
    /// </summary>
    static Action<string> olr;
    /// <summary>
    /// Separate static cache used on removal. Each Destroy removes it from the loaded event once.
    /// </summary>
    static Action<string> onr;
    #endregion


    /// <summary>
    /// Must run after adUnitid is set; the id is copied into the array that LoadRewardedVideo
    /// requests from. Each call subscribes again, so Init and Destroy should be paired.
    /// </summary>
    public void Init()
    {

        _rewardedVideoAdUnits[0] = adUnitid;

        Debug.Log("Creating an rewarded video for ad unit:" + adUnitid);

        RegisterEvents();

        if (HwAdsCtrl.AutoLoadAd)
        {
            LoadRewardedVideo();
        }
    }

    /// <summary>
    /// While the flag is 1, each request reports the seconds since AdMgr.Hw_First_Start as
    /// first-request time. Only the loaded handler resets the flag, so every retry before the
    /// session's first load reports this. The start time stored here is what the loaded handler
    /// measures against.
    /// </summary>
    protected void LoadRewardedVideo()
    {
        if (PlayerPrefs.GetInt("Hw_Current_Awake") == 1)
        {
            float _time = Singleton<TjTools>.Instance.GetSeconds(AdMgr.Instance.Hw_First_Start, DateTime.Now);
            Singleton<GameAnalysticCtrl>.Instance.GA_RewardFirstRequestTime(_time);
        }
        Singleton<GameAnalysticCtrl>.Instance.GA_RewardRequest();

        Debug.Log("update rewarded video id");

        AdMgr.Instance.Hw_RewardStartLoadTime = DateTime.Now;
        Debug.Log("load rewarded video for ad unit:" + adUnitid);
        isLoaded = false;
        MoPubAndroid.RequestRewardedVideo(_rewardedVideoAdUnits[0], null, null, null, 99999d, 99999d, null);
    }

    /// <summary>
    /// rewardReceived is reset before playing, so a flag left from an earlier show cannot hide this
    /// show's close. isLoaded is cleared because the loaded ad is used up. IAP_Ad is notified right
    /// after the show call rather than on the shown event.
    /// </summary>
    public void Show()
    {
        AdMgr.Instance.setLastShowAdTime();
        Debug.Log("display rewarded video");
        rewardReceived = false;
        MoPubAndroid.ShowRewardedVideo(adUnitid, null);
        isLoaded = false;
        IAP_Ad.OnAdPlayed();
    }
    /// <summary>
    /// While offline, this method reschedules itself by name every 5 seconds through Invoke. Once
    /// online, it loads one video and stops.
    /// </summary>
    private void WhetherNetworkIsConnect()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Network is not available, waiting 5 second before reloading rewarded ad...");
            float delayTime = 5.0f;
            Invoke("WhetherNetworkIsConnect", delayTime);
        }
        else
        {
            Debug.Log("Network is available,load rewardvideo...");
            LoadRewardedVideo();
        }
    }

    /// <summary>
    /// Called with true when a reward arrives, and with false when the video fails to play or is
    /// closed without a reward. OnComplete gets the flag and is then cleared, so later calls for
    /// the same show do not reach it. AdMgr is notified on every call.
    /// </summary>
    private void Complete(bool complete)
    {
        // The next video starts loading before OnComplete runs, so the caller's handler may
        // already see a new request in progress.
        if (HwAdsCtrl.AutoLoadAd)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Network is not available, waiting 5 second before reloading rewarded ad...");
                WhetherNetworkIsConnect();
            }
            else
            {
                LoadRewardedVideo();
            }
        }
        else
        {
            isLoaded = false;
        }
        if (OnComplete != null)
        {
            OnComplete(complete);
        }
        if(complete)
            AdMgr.Instance.OnRewardedAd();
        else
            AdMgr.Instance.OnRewardPlayFailed();
        OnComplete = null;
    }

    /// <summary>
    /// Asks the plugin directly. If that call throws, the answer falls back to the isLoaded flag
    /// kept by the events.
    /// </summary>
    public bool IsRewardLoaded()
    {
        try
        {
            return MoPubAndroid.HasRewardedVideo(adUnitid);
        }
        catch
        {
            return isLoaded;
        }
    }

    public void Destroy()
    {
        Debug.Log("destroy rewarded video for ad unit " + adUnitid);

        UnregisterEvents();
        OnComplete = null;
        OnAdLoaded = null;
        OnAdFailed = null;
    }

    /// <summary>
    /// IAP_Ad's listener is added just before this instance's loaded handler, so on each load it
    /// runs before this handler. It is not filtered by unit id.
    /// </summary>
    void RegisterEvents()
    {

        if (olr == null)
        {
            olr = IAP_Ad.OnAdLoaded;
        }
        MoPubManager.OnRewardedVideoLoadedEvent += olr;
        MoPubManager.OnRewardedVideoLoadedEvent += OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent += OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent += OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent += OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent += OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent += OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent += OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent += OnRewardedVideoLeavingApplicationEvent;
    }

    void UnregisterEvents()
    {

        if (onr == null)
        {
            onr = IAP_Ad.OnAdLoaded;
        }
        
        MoPubManager.OnRewardedVideoLoadedEvent -= onr;
        MoPubManager.OnRewardedVideoLoadedEvent -= OnRewardedVideoLoadedEvent;
        MoPubManager.OnRewardedVideoFailedEvent -= OnRewardedVideoFailedEvent;
        MoPubManager.OnRewardedVideoExpiredEvent -= OnRewardedVideoExpiredEvent;
        MoPubManager.OnRewardedVideoShownEvent -= OnRewardedVideoShownEvent;
        MoPubManager.OnRewardedVideoClickedEvent -= OnRewardedVideoClickedEvent;
        MoPubManager.OnRewardedVideoFailedToPlayEvent -= OnRewardedVideoFailedToPlayEvent;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= OnRewardedVideoReceivedRewardEvent;
        MoPubManager.OnRewardedVideoClosedEvent -= OnRewardedVideoClosedEvent;
        MoPubManager.OnRewardedVideoLeavingApplicationEvent -= OnRewardedVideoLeavingApplicationEvent;
    }
    #region Mopub Event

    /// <summary>
    /// Success and timing analytics count loads of any unit. For example, with the flag at 1 the
    /// load time goes to GA_RewardFirstLoadTime and the flag becomes 0, and later loads go to
    /// GA_RewardLoadTime. Only a matching unit sets isLoaded and raises OnAdLoaded.
    /// </summary>
    void OnRewardedVideoLoadedEvent(string adUnit)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_RewardRequestSuccess();
        if (PlayerPrefs.GetInt("Hw_Current_Awake") == 1)
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_RewardFirstLoadTime(Singleton<TjTools>.Instance.GetSeconds(AdMgr.Instance.Hw_RewardStartLoadTime, DateTime.Now));
            PlayerPrefs.SetInt("Hw_Current_Awake", 0);
        }
        else
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_RewardLoadTime(Singleton<TjTools>.Instance.GetSeconds(AdMgr.Instance.Hw_RewardStartLoadTime, DateTime.Now));
        }
        Debug.Log("Hw Rewarded video ad loaded:" + adUnit);
        if (adUnit == adUnitid)
        {
            isLoaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded();
            }
        }
    }
    /// <summary>
    /// With AutoLoadAd, an offline failure waits 5 seconds and then polls through
    /// WhetherNetworkIsConnect. OnAdFailed fires after the retry has been scheduled or sent.
    /// </summary>
    void OnRewardedVideoFailedEvent(string adUnit, string errorMsg)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_RewardRequestFailed();
        // The unit is matched by comparing the reported unit id with this unit's id.
        if (adUnit == adUnitid)
        {
            Debug.Log("rewarded video ad for ad unit " + adUnitid + " failed to load");

            if (HwAdsCtrl.AutoLoadAd)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log("Network is not available, waiting 1 second before reloading rewarded ad...");
                    float delayTime = 5.0f;
                    Invoke("WhetherNetworkIsConnect", delayTime);
                }
                else
                {
                    LoadRewardedVideo();
                }
            }
            if (OnAdFailed != null)
            {
                OnAdFailed();
            }
        }

    }
    /// <summary>
    /// The timeout metric counts any unit. Only a matching unit reloads, and only with AutoLoadAd.
    /// </summary>
    void OnRewardedVideoExpiredEvent(string adUnit)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_RewardRequestOutTime();
        if (adUnit == adUnitid)
        {
            Debug.Log("Rewarded video expired for ad unit " + adUnit);
            if (HwAdsCtrl.AutoLoadAd)
            {
                LoadRewardedVideo();
            }
        }
    }

    /// <summary>
    /// The shown, clicked and leaving-application handlers only log for this unit and change no
    /// state.
    /// </summary>
    void OnRewardedVideoShownEvent(string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log("Rewarded OnRewardedVideoShownEvent: " + adUnit);
        }
    }

    void OnRewardedVideoClickedEvent(string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log("Rewarded OnRewardedVideoClickedEvent: " + adUnit);
        }
    }

    void OnRewardedVideoFailedToPlayEvent(string adUnit, string error)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log("rewarded video failed to play,errormsg " + error);
            Complete(false);
        }
    }

    /// <summary>
    /// The first log covers every unit. rewardReceived is set before Complete(true) so that the
    /// close event that follows does not also report a failure.
    /// </summary>
    void OnRewardedVideoReceivedRewardEvent(string adUnit, string label, float amount)
    {
        Debug.Log("Rewarded OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnit + " currency:" + label + " amount:" + amount);
        if (adUnit == adUnitid)
        {
            Debug.Log("Rewarded OnRewardedVideoReceivedRewardEvent for ad unit id " + adUnit + " currency:" + label + " amount:" + amount);
            rewardReceived = true;
            Complete(true);
        }
    }

    /// <summary>
    /// Examples: a reward followed by a close calls Complete(true) and then only resets the flag
    /// here. A close with no reward calls Complete(false) from here. The last-show time is stamped
    /// on every close of this unit.
    /// </summary>
    void OnRewardedVideoClosedEvent(string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log("Rewarded OnRewardedVideoClosedEvent: " + adUnit);
            AdMgr.Instance.setLastShowAdTime();
            if (rewardReceived)
                rewardReceived = false;
            else
                Complete(false);
        }
    }

    void OnRewardedVideoLeavingApplicationEvent(string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log("Rewarded OnRewardedVideoLeavingApplicationEvent: " + adUnit);
        }
    }

    #endregion
}
