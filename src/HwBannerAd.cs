using System;
using UnityEngine;

public class HwBannerAd
{
    /// <summary>
    ///  Invoked each time an ad is successfully shown. This occurs when the banner ad is first loaded and each time a new ad is displayed due to ad refreshing.
    /// </summary>
    public Action OnAdShown;

    /// <summary>
    /// Invoked each time the user clicks on the banner.
    /// </summary>
    public Action OnAdClicked;

    /// <summary>
    /// Invoked when an ad failed to be displayed.
    /// </summary>
    public Action OnAdFailed;

    protected string adUnitid;
    private string TAG = "Banner ";

    public HwBannerAd(string adUnit)
    {
        adUnitid = adUnit;
        Debug.Log(TAG + "banner is loading");
        // Creating the banner starts the load; handlers are registered right after.
        MoPubAndroid.CreateBanner(adUnitid, MoPubBase.AdPosition.BottomCenter);
        RegisterEvents();
    }

    #region public methods

    public void Show()
    {
        Debug.Log(TAG + "Showing banner for ad unit " + adUnitid);
        // Recreated here because Hide destroys the banner, so Show still works after a Hide.
        MoPubAndroid.CreateBanner(adUnitid, MoPubBase.AdPosition.BottomCenter);
        MoPubAndroid.ShowBanner(adUnitid, true);
    }

    public void Hide()
    {
        Debug.Log(TAG + "Hiding banner for ad unit " + adUnitid);
        MoPubAndroid.ShowBanner(adUnitid, false);
        // Hiding also destroys the banner, so the next Show must create it again.
        MoPubAndroid.DestroyBanner(adUnitid);
    }

    public void Destroy()
    {
        Hide();
        Debug.Log(TAG + "destroying banner for ad unit");
        UnregisterEvents();

        // Drops caller callbacks so a destroyed banner keeps no references to them.
        OnAdShown = null;
        OnAdClicked = null;
        OnAdFailed = null;
    }
    #endregion

    #region private methods

    private void RegisterEvents()
    {
        MoPubManager.OnAdLoadedEvent += OnMoPubAdLoaded;
        MoPubManager.OnAdFailedEvent += OnMoPubAdFailed;
        MoPubManager.OnAdClickedEvent += OnMoPubAdClicked;
    }

    private void UnregisterEvents()
    {
        MoPubManager.OnAdLoadedEvent -= OnMoPubAdLoaded;
        MoPubManager.OnAdFailedEvent -= OnMoPubAdFailed;
        MoPubManager.OnAdClickedEvent -= OnMoPubAdClicked;
    }

    private void OnMoPubAdLoaded  (string adUnit, float height)
    {
        // MoPubManager events are shared by all ad units, so each handler filters by its own id.
        if (adUnit == adUnitid)
        {
            Debug.Log (TAG+"ad loaded:"+adUnit);

            if (OnAdShown != null) {
                OnAdShown.Invoke ();
            }
            // Cleared after invoking, so refreshes do not call it again until ShowBanner attaches
            // another callback.
            OnAdShown = null;
        }
    }

    private void OnMoPubAdFailed (string adUnit, string error)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log (TAG+"ad load failed:"+adUnit+ " error msg:"+error);

            if (OnAdFailed != null) {
                OnAdFailed.Invoke ();
            }
        }
    }

    private void OnMoPubAdClicked (string adUnit)
    {
        if (adUnit == adUnitid)
        {
            Debug.Log (TAG+"ad clicked");

            if (OnAdClicked != null) {
                OnAdClicked.Invoke ();
            }
        }
    }

    #endregion
}
