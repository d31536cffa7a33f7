/*
 * Wraps one interstitial ad unit on the Android MoPub plugin. Init subscribes this instance to the
 * static MoPubManager interstitial events and, when HwAdsCtrl.AutoLoadAd is set, requests the
 * first ad. The handlers skip events for other unit ids, keep IsLoaded current, report analytics
 * and forward to the public callbacks. After a dismissal or a load failure the next ad is
 * requested, and while offline reachability is checked again every 5 seconds. The static events
 * hold this instance until Destroy unsubscribes it.
 */
using System;
using UnityEngine;

public class HwInterstitialAd : MonoBehaviour
{
    public Action OnComplete;
    public Action OnAdClicked;
    public Action OnAdLoaded;
    public Action OnAdFailed;
    public string adUnitid;
    private string[] _interstitialAdUnits = new string[1];
    private string TAG = "Interstitial ";

    public bool IsLoaded { get; private set; }

    /// <summary>
    /// Must run after adUnitid is assigned, because that id is used for every request and every
    /// event check. Each call subscribes the handlers again, so a second Init without Destroy makes
    /// each event run twice.
    /// </summary>
    public void Init()
    {
        _interstitialAdUnits[0] = adUnitid;

        RegisterEvents();
        if (HwAdsCtrl.AutoLoadAd)
        {
            RequestInterAd();
        }
    }

    /// <summary>
    /// The start time goes into the shared AdMgr.Hw_InterStartLoadTime, and the loaded handler
    /// subtracts it from the current time for the load-time metric. IsLoaded stays false until a
    /// loaded event for this unit arrives.
    /// </summary>
    protected void RequestInterAd()
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_IntertRequest();
        AdMgr.Instance.Hw_InterStartLoadTime = DateTime.Now;
        IsLoaded = false;
        MoPubAndroid.RequestInterstitialAd(adUnitid, string.Empty, string.Empty);
    }

    /// <summary>
    /// Does not check IsLoaded itself. The last-show time is stamped here and again when the ad is
    /// dismissed.
    /// </summary>
    public void Show()
    {
        AdMgr.Instance.setLastShowAdTime();
        MoPubAndroid.ShowInterstitialAd(adUnitid);
    }


    /// <summary>
    /// While offline, this method reschedules itself by name through Invoke every 5 seconds, so the
    /// string must match the method name. Once the network is reachable it sends one request and
    /// stops.
    /// </summary>
    private void WhetherNetworkIsConnect()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Network is not available, waiting 5 second before reloading inter ad...");
            float delayTime = 5.0f;
            Invoke("WhetherNetworkIsConnect", delayTime);
        }
        else
        {
            Debug.Log("Network is available,load i...");
            RequestInterAd();
        }
    }
    /// <summary>
    /// Runs when this unit's ad is dismissed. The next ad is requested before OnComplete fires.
    /// OnComplete is cleared afterwards, so each caller of Show must assign it again.
    /// </summary>
    private void Complete()
    {
        if (HwAdsCtrl.AutoLoadAd)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Debug.Log("Network is not available, waiting 5 second before reloading rewarded ad...");
                IsLoaded = false;
                WhetherNetworkIsConnect();
            }
            else
            {
                RequestInterAd();
            }
        }
        else
        {
            IsLoaded = false;
        }
        if (OnComplete != null)
        {
            OnComplete();
        }
        OnComplete = null;
    }

    public void Destroy()
    {
        Debug.Log(TAG + "destroy ad unit");

        UnregisterEvents();
        OnComplete = null;
        OnAdClicked = null;
        OnAdFailed = null;
        OnAdLoaded = null;
    }


    private void RegisterEvents()
    {
        MoPubManager.OnInterstitialLoadedEvent += OnMoPubLoadedEvent;
        MoPubManager.OnInterstitialClickedEvent += OnMoPubClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent += OnMoPubClosedEvent;
        MoPubManager.OnInterstitialExpiredEvent += OnMoPubExpiredEvent;
        MoPubManager.OnInterstitialFailedEvent += OnMoPubFailedEvent;
    }

    private void UnregisterEvents()
    {
        MoPubManager.OnInterstitialLoadedEvent -= OnMoPubLoadedEvent;
        MoPubManager.OnInterstitialClickedEvent -= OnMoPubClickedEvent;
        MoPubManager.OnInterstitialDismissedEvent -= OnMoPubClosedEvent;
        MoPubManager.OnInterstitialExpiredEvent -= OnMoPubExpiredEvent;
        MoPubManager.OnInterstitialFailedEvent -= OnMoPubFailedEvent;
    }

    /// <summary>
    /// Analytics are reported for every interstitial load, including loads of other units, before
    /// the id check. Only a matching unit sets IsLoaded and raises OnAdLoaded.
    /// </summary>
    private void OnMoPubLoadedEvent(string adUnit)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_IntertRequestSuccess();
        Singleton<GameAnalysticCtrl>.Instance.GA_IntertRequestTime(Singleton<TjTools>.Instance.GetSeconds(AdMgr.Instance.Hw_InterStartLoadTime, DateTime.Now));

        if (adUnit == adUnitid)
        {
            Debug.Log(TAG + "ad loaded:"+ adUnit);
            IsLoaded = true;
            if (OnAdLoaded != null)
            {
                OnAdLoaded();
            }
        }
    }

    private void OnMoPubClickedEvent(string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log(TAG + " ad clicked");
            if (OnAdClicked != null)
            {
                OnAdClicked();
            }
        }
    }

    private void OnMoPubClosedEvent(string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log(TAG + "ad show success");
            AdMgr.Instance.setLastShowAdTime();
            Complete();
        }
    }

    /// <summary>
    /// The timeout metric is counted for any unit. The reload for this unit happens only with
    /// AutoLoadAd.
    /// </summary>
    private void OnMoPubExpiredEvent(string adUnit)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_IntertRequestOutTime();
        if (adUnit == adUnitid)
        {
            Debug.Log(TAG + "ad load expired.Reloading...");
            if (HwAdsCtrl.AutoLoadAd)
            {
                RequestInterAd();
            }
        }
    }
    /// <summary>
    /// The parameter has the same name as the field, so the field is reached through this.adUnitid.
    /// With AutoLoadAd, an offline failure waits 5 seconds and then polls. OnAdFailed fires after
    /// the retry has been scheduled or sent.
    /// </summary>
    private void OnMoPubFailedEvent(string adUnitid, string errorMsg)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_IntertRequestFailed();
        // This handler matches its unit by comparing the reported unit id with this unit's id.
        if (adUnitid == this.adUnitid)
        {
            Debug.Log(TAG + "ad failed to load" + errorMsg);
            if (HwAdsCtrl.AutoLoadAd)
            {
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Debug.Log(TAG + "network is not available, wating 10 second before reloading another inter...");
                    float delayTime = 5f;
                    Invoke("WhetherNetworkIsConnect", delayTime);
                }
                else
                {
                    RequestInterAd();
                }
            }
            if (OnAdFailed != null)
            {
                OnAdFailed();
            }
        }
    }
}
