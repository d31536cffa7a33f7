using System;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// After a battle: the results screen and its chest, replay or home, the account level and its
// reward track, and the interstitial. Each match is started from the menu and ended by the
// player's death in Endless (an AI's shell takes the player's whole health, as ShellCtrl marks a
// hit); the results come from the game's own chain (HealthSystem, GameOverSystem).
[Collection("Saves")]
public class AfterBattleJobTests {

    static string NewSaveDir() {
        return Path.Combine(Path.GetTempPath(), "after-battle-" + Guid.NewGuid().ToString("N"));
    }

    // The game from the start on this save folder, past the first-battle tutorial.
    static void StartGame(string saveDir) {
        Host.GameHost.Start(saveDir);
        // The tutorial's end saves this key (TankInitCtrl.GuidanceTank).
        ES2.Save(true, "isGuidance");
        GlobalPersistanceData.isGuidance = false;
        Host.GameHost.Frames(30);
    }

    // The text shown at this path ("show"), or null.
    static string Shown(string path) {
        foreach (string line in Do("show").Split('\n')) {
            if (line.StartsWith(path + ": ")) return line.Substring(path.Length + 2).TrimEnd('\r');
        }
        return null;
    }

    static GameEntity MyTank() {
        foreach (GameEntity tank in Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank).GetEntities()) {
            if (tank.iD.ID == MyInfoData.ID && tank.hasGameObject && !tank.noHealth.noHealth) return tank;
        }
        return null;
    }

    static void WaitForMyTank() {
        for (int i = 0; i < 60 && (MyTank() == null || AnAi() == null); i++) Host.GameHost.Frames(10);
        Host.GameHost.Frames(30);
    }

    static GameEntity AnAi() {
        foreach (GameEntity tank in Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank).GetEntities()) {
            if (tank.iD.ID != MyInfoData.ID && tank.hasGameObject && !tank.noHealth.noHealth) return tank;
        }
        return null;
    }

    // The player is shot dead by an AI; then the results' 2 s tip passes and the chest is up.
    static void Die() {
        GameEntity mine = MyTank();
        ShotDead(Contexts.sharedInstance.game, mine, AnAi());
        Host.GameHost.Frames(150);
    }

    // An AI tank on the screen takes a magnet laid under it, then an exp pickup laid in its range flies to it.
    static void PullAPickup() {
        GameContext game = Contexts.sharedInstance.game;
        GameEntity ai = game.GetGroup(GameMatcher.Tank).GetEntities().First(t => t.iD.ID != MyInfoData.ID && OnScreen(t.position.position));
        Lay(game.GetGroup(GameMatcher.PropMagnet).GetEntities()[0], ai.position.position);
        Host.GameHost.Frames(10);
        Lay(game.GetGroup(GameMatcher.PropExp).GetEntities()[0], ai.position.position + new UnityEngine.Vector3(0f, 0f, 5f));
        Host.GameHost.Frames(2);
    }

    static void Lay(GameEntity pickup, UnityEngine.Vector3 at) {
        pickup.ReplacePosition(at);
        pickup.gameObject.gameObject.transform.position = at;
    }

    static bool OnScreen(UnityEngine.Vector3 at) {
        UnityEngine.Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(at);
        return p.x > 0 && p.x < UnityEngine.Screen.width && p.y > 0 && p.y < UnityEngine.Screen.height;
    }

    static void PlayEndlessToResults() {
        Assert.Equal("", Do("click LimitModeBTN"));
        WaitForMyTank();
        Die();
    }

    // Skips the chest, which closes: no second skip pays the match again; the results panel then fills in.
    static void SkipChest() {
        Assert.Equal("", Do("click GameOverUI(Clone)/top/continueBt"));
        Assert.StartsWith("error:", Do("click GameOverUI(Clone)/top/continueBt"));
        Host.GameHost.Frames(200);
    }

    [Fact]
    public void TheResultsShowRankKillsAndCoinsAndTheChestPaysByVideoAndAllIsKept() {
        string save = NewSaveDir();
        StartGame(save);
        Assert.Equal("", Do("click LimitModeBTN"));
        WaitForMyTank();
        // Two kills put the player first of six: rank 1, box 3 (600 coins, 15 gems, 150 exp).
        for (int i = 0; i < 2; i++) {
            GameEntity ai = AnAi();
            ShotDead(Contexts.sharedInstance.game, ai, MyTank());
            Host.GameHost.Frames(5);
        }
        int level = MyTank().level.Level;
        Die();
        // the first death of the battle shows the chest
        Assert.NotNull(Shown("GameOverUI(Clone)/top/boxTitleTxt"));

        Assert.Equal("", Do("click GameOverUI(Clone)/top/getRewardBt"));
        Host.GameHost.Frames(30);
        Assert.Equal("600", Shown("rewardPanel(Clone)/bar/item0/rewardCountTxt"));
        Assert.Equal("15", Shown("rewardPanel(Clone)/bar/item1/rewardCountTxt"));
        Assert.Equal("", Do("click rewardPanel(Clone)/bk"));
        Host.GameHost.Frames(200);
        // the chest has closed: it pays once
        Assert.StartsWith("error:", Do("click GameOverUI(Clone)/top/getRewardBt"));

        Assert.Equal("1", Shown("GameOverUI(Clone)/Mid/rankText"));
        Assert.Equal("2", Shown("GameOverUI(Clone)/Mid/killCountText"));
        // The match pays 2 kills x 50 + the tank's level x 5 coins (kill and level bonus rows).
        int matchCoins = 2 * 50 + level * 5;
        Assert.Equal("+" + matchCoins, Shown("GameOverUI(Clone)/Mid/goldCountText"));
        int coins = GlobalPersistanceData.Instance.MyCoin.Value;
        int gems = GlobalPersistanceData.Instance.MyGem.Value;
        Assert.True(coins >= 600 + matchCoins);
        Assert.True(gems >= 15);
        Assert.Equal(coins.ToString(), Shown("GameOverUI(Clone)/CoinCountText"));

        ES2.Save(true, "MidModleUnLock");
        StartGame(save);
        Assert.Equal(coins.ToString(), Shown("Canvas/MainMenu/CoinCountText"));
        Assert.Equal(gems.ToString(), Shown("Canvas/MainMenu/GemCountText"));

        // A battle royale won (every AI shot dead): its results show past the chest and go home.
        Assert.Equal("", Do("click midModleBTN"));
        WaitForMyTank();
        for (GameEntity ai = AnAi(); ai != null; ai = AnAi()) {
            ShotDead(Contexts.sharedInstance.game, ai, MyTank());
            Host.GameHost.Frames(5);
        }
        string log = Log("frames 300", "click GameOverUI(Clone)/top/continueBt", "frames 200");
        Assert.DoesNotContain("Exception: ", log);
        Assert.Equal("1", Shown("GameOverUI(Clone)/Mid/rankText"));
        Assert.NotNull(Shown("GameOverUI(Clone)/Mid/rewardTxt"));
        Assert.Equal("", Do("click GameOverUI(Clone)/Mid/backtoMainUIBtn"));
        Host.GameHost.Frames(200);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void ReplayRebuildsTheMatchInTheSameSceneAndHomeGivesAWorkingMenu() {
        StartGame(NewSaveDir());
        PlayEndlessToResults();
        // no kill: no revive is offered
        Assert.StartsWith("error:", Do("click GameOverUI(Clone)/revive/reviveUIBtn"));
        SkipChest();

        // the replay, and later the way home, destroy the tanks while a pickup flies to one: no exception
        PullAPickup();
        Assert.DoesNotContain("Exception: ", Log("click GameOverUI(Clone)/Mid/replayBtn", "frames 150"));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(GameOverUIController.instance.inGameOver);
        Assert.NotNull(MyTank());

        Die();
        SkipChest();
        PullAPickup();
        Assert.DoesNotContain("Exception: ", Log("click GameOverUI(Clone)/Mid/backtoMainUIBtn", "frames 200"));
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("", Do("click LimitModeBTN"));
        WaitForMyTank();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(AnAi());
        // the next battle counts down once
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Timing>());
    }

    [Fact]
    public void AReachedLevelsRewardIsClaimedOnceOnTheTrack() {
        string save = NewSaveDir();
        StartGame(save);
        // 20 exp for 0 kills, 20 for rank 6, 10 a match: the 50 of level 1, so level 2.
        PlayEndlessToResults();
        SkipChest();
        Assert.Equal("", Do("click GameOverUI(Clone)/Mid/backtoMainUIBtn"));
        Host.GameHost.Frames(200);
        Assert.Equal("2", Shown("Canvas/MainMenu/levelTxt"));
        int coins = GlobalPersistanceData.Instance.MyCoin.Value;

        // Level 2's reward on the track: 500 coins.
        Assert.Equal("", Do("click LevelRewardOpenBt"));
        Host.GameHost.Frames(30);
        Assert.Equal("1/4", Shown("Canvas/LevelReward/downLableTxt"));
        Assert.Equal("", Do("click Canvas/LevelReward/itemPre"));
        Host.GameHost.Frames(10);
        Assert.Equal("", Do("click rewardPanel(Clone)/bk"));
        Host.GameHost.Frames(30);
        Assert.Equal(coins + 500, GlobalPersistanceData.Instance.MyCoin.Value);

        Assert.StartsWith("error:", Do("click Canvas/LevelReward/itemPre"));
        StartGame(save);
        Assert.Equal((coins + 500).ToString(), Shown("Canvas/MainMenu/CoinCountText"));
        Assert.Equal("", Do("click LevelRewardOpenBt"));
        Host.GameHost.Frames(30);
        Assert.StartsWith("error:", Do("click Canvas/LevelReward/itemPre"));
    }

    [Fact]
    public void AnInterstitialFollowsALaterMatchButNotOnceNoAdsIsBought() {
        int ads = 0;
        Action<string> counted = unit => ads++;
        StartGame(NewSaveDir());
        // InterChangeToVedio may play a rewarded video in the interstitial's place.
        MoPubManager.OnInterstitialDismissedEvent += counted;
        MoPubManager.OnRewardedVideoClosedEvent += counted;
        try {
            // The first game over shows none (AdMgr.isShowInterOnFirstEnd).
            PlayEndlessToResults();
            SkipChest();
            Assert.Equal(0, ads);

            // The next one, once AdMgr's interval has passed since the last ad.
            Assert.Equal("", Do("click GameOverUI(Clone)/Mid/replayBtn"));
            Host.GameHost.Frames(150);
            AdMgr.Instance.lastShowAdTime -= AdMgr.interInterval;
            Die();
            SkipChest();
            Assert.Equal(1, ads);

            // No ads bought in the menu (the store answers paid in this test only).
            Assert.Equal("", Do("click GameOverUI(Clone)/Mid/backtoMainUIBtn"));
            Host.GameHost.Frames(200);
            UnityEngine.Purchasing.StandInStore.AnswerPaid = true;
            Assert.Equal("", Do("click CloseAD/btn"));
            Host.GameHost.Frames(30);
            UnityEngine.Purchasing.StandInStore.AnswerPaid = false;
            PlayEndlessToResults();
            AdMgr.Instance.lastShowAdTime -= AdMgr.interInterval;
            SkipChest();
            Assert.Equal(1, ads);
        } finally {
            UnityEngine.Purchasing.StandInStore.AnswerPaid = false;
            AdMgr.Instance.isNoInterAd = false;
            MoPubManager.OnInterstitialDismissedEvent -= counted;
            MoPubManager.OnRewardedVideoClosedEvent -= counted;
        }
    }
}
