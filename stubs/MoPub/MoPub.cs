// Ad stand-in for the MoPub Unity SDK, written from this game's calls: a requested ad is ready at the
// next frame; a shown interstitial or rewarded video closes at once (next frame) with the events the
// SDK fires on completion; banners show nothing. Only a test's own call (StandInAds.NoAds) makes it
// have no ad: then loads fail, a second of frames later as a network would.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The stand-in's switch, for tests only.</summary>
public static class StandInAds
{
    public static bool NoAds;
}

public class MoPubBase
{
    public enum AdPosition { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }
}

public class MoPubAndroid : MoPubBase
{
    public static void CreateBanner(string adUnitId, AdPosition position)
    {
        MoPubManager.Load(adUnitId, MoPubManager.Banner);
    }

    /// <summary>
    /// Does nothing, unlike the MoPub SDK, which shows or hides the banner.
    /// </summary>
    public static void ShowBanner(string adUnitId, bool shouldShow) { }

    /// <summary>
    /// Does nothing; the SDK removes the banner from the screen.
    /// </summary>
    public static void DestroyBanner(string adUnitId) { }

    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        MoPubManager.Load(adUnitId, MoPubManager.Interstitial);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        MoPubManager.ShowInterstitial(adUnitId);
    }

    public static void RequestRewardedVideo(string adUnitId, object mediationSettings = null, string keywords = null, string userDataKeywords = null,
        double latitude = 99999d, double longitude = 99999d, string customerId = null)
    {
        MoPubManager.Load(adUnitId, MoPubManager.RewardedVideo);
    }

    public static bool HasRewardedVideo(string adUnitId)
    {
        return MoPubManager.IsReady(adUnitId);
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        MoPubManager.ShowRewardedVideo(adUnitId);
    }
}

public class MoPubManager
{
    public static event Action<string, float> OnAdLoadedEvent;
    public static event Action<string, string> OnAdFailedEvent;
    public static event Action<string> OnAdClickedEvent;

    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string, string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnInterstitialExpiredEvent;
    public static event Action<string> OnInterstitialClickedEvent;

    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string, string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoExpiredEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string, string> OnRewardedVideoFailedToPlayEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;
    public static event Action<string> OnRewardedVideoClickedEvent;
    public static event Action<string> OnRewardedVideoLeavingApplicationEvent;

    internal const int Banner = 0, Interstitial = 1, RewardedVideo = 2;
    const int FailAfterFrames = 30;

    static readonly HashSet<string> ready = new HashSet<string>();
    static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();
    static int frame;
    static bool hooked;

    static void At(int framesLater, Action call)
    {
        if (!hooked)
        {
            hooked = true;
            EngineLoop.BeforeUpdate += RunPending;
            EngineLoop.Resetting += Clear;
        }
        pending.Add(new KeyValuePair<int, Action>(frame + framesLater, call));
    }

    // A new start of the player: the SDK has no ad loaded and nobody listening.
    static void Clear()
    {
        ready.Clear();
        pending.Clear();
        OnAdLoadedEvent = null;
        OnAdFailedEvent = null;
        OnAdClickedEvent = null;
        OnInterstitialLoadedEvent = null;
        OnInterstitialFailedEvent = null;
        OnInterstitialDismissedEvent = null;
        OnInterstitialExpiredEvent = null;
        OnInterstitialClickedEvent = null;
        OnRewardedVideoLoadedEvent = null;
        OnRewardedVideoFailedEvent = null;
        OnRewardedVideoExpiredEvent = null;
        OnRewardedVideoShownEvent = null;
        OnRewardedVideoFailedToPlayEvent = null;
        OnRewardedVideoReceivedRewardEvent = null;
        OnRewardedVideoClosedEvent = null;
        OnRewardedVideoClickedEvent = null;
        OnRewardedVideoLeavingApplicationEvent = null;
    }

    static void RunPending()
    {
        frame++;
        List<Action> due = new List<Action>();
        for (int i = 0; i < pending.Count; i++)
        {
            if (pending[i].Key > frame) continue;
            due.Add(pending[i].Value);
            pending.RemoveAt(i--);
        }
        foreach (Action call in due) call();
    }

    internal static bool IsReady(string adUnitId)
    {
        return !StandInAds.NoAds && ready.Contains(adUnitId);
    }

    internal static void Load(string adUnitId, int format)
    {
        ready.Remove(adUnitId);
        if (StandInAds.NoAds)
        {
            string error = "No ad available for ad unit " + adUnitId;
            At(FailAfterFrames, () =>
            {
                if (format == Banner && OnAdFailedEvent != null) OnAdFailedEvent(adUnitId, error);
                if (format == Interstitial && OnInterstitialFailedEvent != null) OnInterstitialFailedEvent(adUnitId, error);
                if (format == RewardedVideo && OnRewardedVideoFailedEvent != null) OnRewardedVideoFailedEvent(adUnitId, error);
            });
            return;
        }
        At(1, () =>
        {
            if (format != Banner) ready.Add(adUnitId);
            // A banner loads and shows nothing: its height on screen is 0.
            if (format == Banner && OnAdLoadedEvent != null) OnAdLoadedEvent(adUnitId, 0f);
            if (format == Interstitial && OnInterstitialLoadedEvent != null) OnInterstitialLoadedEvent(adUnitId);
            if (format == RewardedVideo && OnRewardedVideoLoadedEvent != null) OnRewardedVideoLoadedEvent(adUnitId);
        });
    }

    internal static void ShowInterstitial(string adUnitId)
    {
        if (!IsReady(adUnitId))
        {
            Debug.Log("[ads] no interstitial ready for ad unit " + adUnitId);
            return;
        }
        ready.Remove(adUnitId);
        Debug.Log("[ads] interstitial shown and closed: " + adUnitId);
        // Nothing appears on screen; the SDK fires the dismissed event only after the player
        // closes the shown interstitial.
        At(1, () =>
        {
            if (OnInterstitialDismissedEvent != null) OnInterstitialDismissedEvent(adUnitId);
        });
    }

    internal static void ShowRewardedVideo(string adUnitId)
    {
        if (!IsReady(adUnitId))
        {
            At(1, () =>
            {
                if (OnRewardedVideoFailedToPlayEvent != null) OnRewardedVideoFailedToPlayEvent(adUnitId, "No rewarded video ready for ad unit " + adUnitId);
            });
            return;
        }
        ready.Remove(adUnitId);
        Debug.Log("[ads] rewarded video shown, watched and closed: " + adUnitId);
        At(1, () =>
        {
            if (OnRewardedVideoShownEvent != null) OnRewardedVideoShownEvent(adUnitId);
            // The label and amount are fixed here; the SDK passes the reward set for the ad unit.
            if (OnRewardedVideoReceivedRewardEvent != null) OnRewardedVideoReceivedRewardEvent(adUnitId, "reward", 1f);
            if (OnRewardedVideoClosedEvent != null) OnRewardedVideoClosedEvent(adUnitId);
        });
    }
}
