using System;
using System.IO;
using System.Collections.Generic;
using Xunit;

// The game's managers with rules: account level from exp, booster cards, achievement counters, and
// the pause between interstitials. Each test saves into a fresh folder (GAME_SAVE_DIR) made before
// the game is touched; the save folder is the process's, so these tests run apart from the others.
[CollectionDefinition("Saves", DisableParallelization = true)]
public class SavesCollection
{
}

[Collection("Saves")]
public class ManagerTests : IDisposable
{
    readonly string previousSaveDir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");

    public ManagerTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "manager-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        MyInfoData.Init();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", previousSaveDir);
    }

    [Fact]
    public void ExpRaisesTheAccountLevel()
    {
        // Level table: 50 exp fill level 1, 100 fill level 2.
        Singleton<PlayerInfoSystem>.Instance.Init();
        PlayerInfoSystem.SetplayerExp(0);
        List<int> upgrades = new List<int>();
        GameEvent.eventUpgrade.AddListener(upgrades.Add);

        // The reward panel pays exp this way (RewardManager.OnGetClick).
        PlayerInfoSystem.AddplayerExp(120);

        GameEvent.eventUpgrade.RemoveListener(upgrades.Add);
        Assert.Equal(2, PlayerInfoSystem.playerLevel.Value);
        Assert.Equal(1, PlayerInfoSystem.lastLevel);
        Assert.Equal(70, PlayerInfoSystem.playerCurrentLevelExp.Value);
        Assert.Equal(100f, PlayerInfoSystem.playerCurrentFillExp);
        Assert.Equal(new List<int> { 2 }, upgrades);

        // Kept: a new start reads the same level back.
        PlayerInfoSystem.playerExp.Value = 0;
        Singleton<PlayerInfoSystem>.Instance.Init();
        Assert.Equal(120, PlayerInfoSystem.playerExp.Value);
        Assert.Equal(2, PlayerInfoSystem.playerLevel.Value);
    }

    [Fact]
    public void BoosterCardsAreSpentOneUseAtATime()
    {
        PlayerBufferCtrl buffers = Singleton<PlayerBufferCtrl>.Instance;
        buffers.Init();
        buffers.AddGemBufffer(PlayerBufferCtrl.fivetimes, 2);

        // The shop's watch-ad gem reward spends one use of the card it applied (BuyTokenUICtrl).
        buffers.AddGemBufffer(PlayerBufferCtrl.fivetimes);
        Assert.Equal(1, buffers.gemBuffer.Value[PlayerBufferCtrl.fivetimes]);
        buffers.AddGemBufffer(PlayerBufferCtrl.fivetimes, -1);
        buffers.AddGemBufffer(PlayerBufferCtrl.fivetimes, -1);
        Assert.Equal(0, buffers.gemBuffer.Value[PlayerBufferCtrl.fivetimes]);

        // No card held: spending does nothing.
        buffers.AddGemBufffer(1);
        Assert.False(buffers.gemBuffer.Value.ContainsKey(1));

        buffers.AddExpBuffer(PlayerBufferCtrl.doubleTimes, 3);
        buffers.OnDestroy();
        buffers.expBuffer.Value = new Dictionary<int, int>();
        buffers.Init();
        Assert.Equal(3, buffers.expBuffer.Value[PlayerBufferCtrl.doubleTimes]);
    }

    [Fact]
    public void AchievementCounters()
    {
        // Kill table targets: 10, 50, 200.
        MyAchievementData data = MyAchievementData.Instance;
        MyAchievementData.AddMyKillCount(-data.MyKillCount.Value);
        Assert.Equal(0, MyAchievementData.GetMyKillCountLevel());
        Assert.Equal(3, data.MyKillCountButtonStatus.Count);

        MyAchievementData.AddMyKillCount(12);
        Assert.Equal(1, MyAchievementData.GetMyKillCountLevel());

        Assert.Equal(12, ES2.Load<int>("MyKillCount"));

        // A tank played twice counts once.
        MyAchievementData.AddMyUsedSkinList(1003);
        MyAchievementData.AddMyUsedSkinList(1003);
        MyAchievementData.SetMyUseSkinCount(data.MyUsedSkinList.Count);
        Assert.Equal(1, data.MyUseSkinCount.Value);
    }

    [Fact]
    public void InterstitialsWaitTheIntervalAfterTheLastAd()
    {
        // AdMgr sets up the ad units of scene 0.
        Host.GameHost.Start(null);
        AdMgr ads = AdMgr.Instance;
        // GameCtrl.init marks the first entering of a round as an ad shown.
        ads.setLastShowAdTime();
        Assert.False(ads.CanShowInsert());

        ads.lastShowAdTime = AdMgr.GetSecondsByCurrentTime() - AdMgr.interInterval;
        Assert.True(ads.CanShowInsert());
    }
}
