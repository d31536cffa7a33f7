using System;
using UniRx;

/// <summary>
/// Keeps how long the game was away: OnCloseGame (focus lost or quit) saves the time with ES2,
/// Init and RefleshOfflineTime (focus regained) measure the offline time from it. isGetNewTank
/// marks the offline-reward button while a newly unlocked tank has not been seen there.
/// </summary>
public class OfflineRewardMgr : Singleton<OfflineRewardMgr>
{
    const string closeTimeKey = "offlineCloseTime";
    const string isGetNewTankKey = "isGetNewTank";

    public static ReactiveProperty<bool> isGetNewTank = new ReactiveProperty<bool>(false);

    DateTime closeTime;
    /// <summary>
    /// Time between the last close and now; zero on the first start.
    /// </summary>
    public TimeSpan offlineTime { get; private set; }

    public void Init()
    {
        closeTime = Singleton<TjTools>.Instance.LoadES2(closeTimeKey, DateTime.Now);
        isGetNewTank.Value = Singleton<TjTools>.Instance.LoadES2(isGetNewTankKey, false);
        RefleshOfflineTime();
    }

    public void RefleshOfflineTime()
    {
        TimeSpan time = DateTime.Now - closeTime;
        // A clock set back gives no offline time rather than a negative one.
        offlineTime = time > TimeSpan.Zero ? time : TimeSpan.Zero;
    }

    public void OnCloseGame()
    {
        closeTime = DateTime.Now;
        ES2.Save<DateTime>(closeTime, closeTimeKey);
        ES2.Save<bool>(isGetNewTank.Value, isGetNewTankKey);
    }
}
