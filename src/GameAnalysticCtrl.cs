/*
 * Per-device play counters and one-line wrappers that each post a fixed category and action. The
 * constructor loads the counters and the last play time once; AddOpenGameTimes and AddPlayTimes
 * each bump and save their counter straight away. OnCloseGame saves the counters and the current
 * time, which the next session's constructor reads for isSecondDay. UpdateStartGameTime starts
 * each round's clock, which the CloseGame event measures from.
 */
using System;
using UnityEngine;

/// <summary>
/// Play statistics and the GA_ events. Each GA_ event goes to AnalyticsCtrl.PostEvent as
/// category, action and label. The open and play counts and the last play time are kept with ES2;
/// the first Instance (touched at the top of Init.Awake) reads them, so isSecondDay tells whether
/// the last session was on an earlier day.
/// </summary>
public class GameAnalysticCtrl : Singleton<GameAnalysticCtrl>
{
    /// <summary>
    /// The constructor and OnCloseGame share these ES2 keys, so renaming one stops earlier saved
    /// values from being found.
    /// </summary>
    const string openGameTimesKey = "openGameTimes";
    const string playTimesKey = "playTimes";
    const string lastPlayTimeKey = "lastPlayTime";

    /// <summary>
    /// Which interstitial is shown: 0 after a death, 1 after a time-limit round.
    /// </summary>
    public int interId;
    /// <summary>
    /// Which rewarded video slot is being watched; ads are reported with it.
    /// </summary>
    public int videoId;
    public bool isFirstOpenGame;
    public bool isFirstEnterGame;
    public bool isSecondDay;
    /// <summary>
    /// Whether the player revived by video in the current round.
    /// </summary>
    public bool isRevive;

    int openGameTimes;
    int playTimes;
    /// <summary>
    /// Set when the singleton is built, so a CloseGame with no UpdateStartGameTime call measures
    /// from then.
    /// </summary>
    DateTime startGameTime = DateTime.Now;

    public GameAnalysticCtrl()
    {
        openGameTimes = Singleton<TjTools>.Instance.LoadES2(openGameTimesKey, 0);
        playTimes = Singleton<TjTools>.Instance.LoadES2(playTimesKey, 0);
        // A loaded open count of 0 marks the first open; AddOpenGameTimes clears it.
        isFirstOpenGame = openGameTimes == 0;
        // Compares calendar dates only: a last play at 23:50 yesterday with now at 00:10 gives
        // true, and one earlier today gives false. With no saved time, the && skips the Load and
        // gives false.
        isSecondDay = ES2.Exists(lastPlayTimeKey) && ES2.Load<DateTime>(lastPlayTimeKey).Date < DateTime.Now.Date;
    }

    void Post(string category, string action, string label = "")
    {
        AnalyticsCtrl.PostEvent(category, action, label);
    }

    public void AddOpenGameTimes()
    {
        // Saved here too, not only in OnCloseGame.
        openGameTimes++;
        isFirstOpenGame = false;
        ES2.Save<int>(openGameTimes, openGameTimesKey);
    }

    /// <summary>
    /// Counts a round; the first round ever is the first entering of the game.
    /// </summary>
    public void AddPlayTimes()
    {
        playTimes++;
        // True only on the call that brings the count to 1; every later call sets it false.
        isFirstEnterGame = playTimes == 1;
        ES2.Save<int>(playTimes, playTimesKey);
    }

    public void UpdateStartGameTime()
    {
        startGameTime = DateTime.Now;
        // Clears the revive flag so it tells only about the round just starting.
        isRevive = false;
    }

    public void OnCloseGame()
    {
        ES2.Save<int>(openGameTimes, openGameTimesKey);
        ES2.Save<int>(playTimes, playTimesKey);
        // Read by the next session's constructor for isSecondDay.
        ES2.Save<DateTime>(DateTime.Now, lastPlayTimeKey);
        // The int cast truncates: 95.8 seconds posts "95".
        Post("Game", "CloseGame", ((int)(DateTime.Now - startGameTime).TotalSeconds).ToString());
    }

    #region game
    public void GA_OpenGame() { Post("Game", "FirstOpenGame"); }
    public void GA_EnterGame() { Post("Game", "FirstEnterGame"); }
    public void GA_GameTime(string time) { Post("Game", "GameTime", time); }
    public void GA_Mode(string mode) { Post("Game", "Mode", mode); }
    public void GA_Offline() { Post("Game", "Offline"); }
    public void GA_Turn() { Post("MainMenu", "Turn"); }
    public void GA_Upgrade() { Post("MainMenu", "Upgrade"); }
    public void GA_Shop() { Post("MainMenu", "Shop"); }
    public void GA_Skill() { Post("MainMenu", "Skill"); }
    public void GA_Achievement() { Post("MainMenu", "Achievement"); }
    public void GA_Rank() { Post("MainMenu", "Rank"); }
    public void GA_SetBt(string button) { Post("Settings", "Button", button); }
    /// <summary>
    /// The label joins the id and the state with "_": "7" and 1 give "7_1", and the defaults give
    /// "_0".
    /// </summary>
    public void GA_Task(string taskId = "", int state = 0) { Post("Task", "Task", taskId + "_" + state); }
    public void GA_PlaychristmasModle() { Post("Game", "PlayChristmasModle"); }
    /// <summary>
    /// bool.ToString gives "True" or "False", so tank 3 bought posts "3_True".
    /// </summary>
    public void GA_SkinBuys(int tankId, bool success) { Post("Shop", "SkinBuy", tankId + "_" + success); }
    public void GA_Subscrb(bool success) { Post("Shop", "Subscrib", success.ToString()); }
    public void GA_TankUpgrade(string tankId, string level) { Post("Upgrade", "TankUpgrade", tankId + "_" + level); }
    public void GA_UpgradeSkill(string skill, string level) { Post("Upgrade", "Skill", skill + "_" + level); }
    public void GA_ShareSkin(int gems) { Post("Share", "Skin", gems.ToString()); }
    #endregion

    #region settlement
    public void GA_ReviveShow() { Post("Settlement", "ReviveShow"); }
    /// <summary>
    /// The settlement events with a killCount post it as their label.
    /// </summary>
    public void GA_NoReviveWatchVedio(int killCount) { Post("Settlement", "NoReviveWatchVedio", killCount.ToString()); }
    public void GA_EndlseeTime(int killCount) { Post("Settlement", "EndlessTime", killCount.ToString()); }
    public void GA_EndlessTimeRevive(int killCount) { Post("Settlement", "EndlessTimeRevive", killCount.ToString()); }
    public void GA_TimeLimitTime(int killCount) { Post("Settlement", "TimeLimitTime", killCount.ToString()); }
    public void GA_TimelimitTimeRevive(int killCount) { Post("Settlement", "TimeLimitTimeRevive", killCount.ToString()); }
    public void GA_ThirdModleTime(int killCount) { Post("Settlement", "ThirdModleTime", killCount.ToString()); }
    public void GA_SettlementScreen(string mode) { Post("Settlement", "Screen", mode); }
    public void GA_SettlementUpgrade() { Post("Settlement", "Upgrade"); }
    public void GA_ShareSettlement(int gems) { Post("Settlement", "Share", gems.ToString()); }
    public void GA_HomeBtn() { Post("Settlement", "Home"); }
    public void GA_RestartBtn() { Post("Settlement", "Restart"); }
    #endregion

    #region ads
    public void GA_ShowInterNetState(bool online) { Post("Ad", "InterNetState", online.ToString()); }
    public void GA_DeathInterWatch() { Post("Ad", "DeathInterWatch"); }
    public void GA_DeathInterloaded(bool loaded) { Post("Ad", "DeathInterLoaded", loaded.ToString()); }
    public void GA_TimeLimitPassInterWatch() { Post("Ad", "TimeLimitPassInterWatch"); }
    public void GA_TimeLimitPassInterloaded(bool loaded) { Post("Ad", "TimeLimitPassInterLoaded", loaded.ToString()); }
    public void GA_IntertRequest() { Post("Ad", "InterRequest"); }
    public void GA_IntertRequestSuccess() { Post("Ad", "InterRequestSuccess"); }
    public void GA_IntertRequestFailed() { Post("Ad", "InterRequestFailed"); }
    public void GA_IntertRequestOutTime() { Post("Ad", "InterRequestOutTime"); }
    /// <summary>
    /// Seconds are rounded to the nearest whole number before posting: 3.6 gives "4".
    /// </summary>
    public void GA_IntertRequestTime(float seconds) { Post("Ad", "InterRequestTime", Mathf.RoundToInt(seconds).ToString()); }
    public void GA_RewardRequest() { Post("Ad", "RewardRequest"); }
    public void GA_RewardRequestSuccess() { Post("Ad", "RewardRequestSuccess"); }
    public void GA_RewardRequestFailed() { Post("Ad", "RewardRequestFailed"); }
    public void GA_RewardRequestOutTime() { Post("Ad", "RewardRequestOutTime"); }
    /// <summary>
    /// The first reward request and load times are posted under their own actions, apart from
    /// RewardLoadTime.
    /// </summary>
    public void GA_RewardFirstRequestTime(float seconds) { Post("Ad", "RewardFirstRequestTime", Mathf.RoundToInt(seconds).ToString()); }
    public void GA_RewardFirstLoadTime(float seconds) { Post("Ad", "RewardFirstLoadTime", Mathf.RoundToInt(seconds).ToString()); }
    public void GA_RewardLoadTime(float seconds) { Post("Ad", "RewardLoadTime", Mathf.RoundToInt(seconds).ToString()); }
    #endregion
}
