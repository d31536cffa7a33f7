/*
 * xUnit tests that launch the game host on a fresh save directory, play menu flows by typed
 * commands, and check gems, saved keys and on-screen text. Type sends each line to
 * Host.GameHost.Command and collects the answers. Click and Shown build on Type. Tests switch the
 * static flags StandInStore.AnswerPaid and StandInAds.NoAds, and Application.internetReachability,
 * before a tap to choose the answer the game gets. Dispose puts all three back after each test.
 * The "Saves" collection keeps these tests from running in parallel with the other save-based test
 * classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// The jobs through outside services (shop, ads, subscription, network, Game Center, rate, share),
// played from the main menu as the player plays them, on the stand-ins: the store answers unpaid
// and the ads are ready unless a test's own call says otherwise.
[Collection("Saves")]
public class ServiceJobTests : IDisposable
{
    /// <summary>
    /// xUnit calls Dispose after each test, so flags a test set do not leak into the next one. A
    /// leftover AnswerPaid = true would make a later unpaid-purchase check grant goods and fail.
    /// </summary>
    public void Dispose()
    {
        StandInStore.AnswerPaid = false;
        StandInAds.NoAds = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>
    /// The GUID in the directory name gives every test its own empty save, so coins, gems and flags
    /// start from a new player's values.
    /// </summary>
    static string StartGame()
    {
        return StartGame(Path.Combine(Path.GetTempPath(), "service-tests-" + Guid.NewGuid().ToString("N")));
    }

    /// <summary>
    /// Passing an existing directory launches again on that save; the subscription test uses this
    /// to run the launch-time check.
    /// </summary>
    static string StartGame(string saveDir)
    {
        Host.GameHost.Start(saveDir);
        // the store initialises and the first ads load
        Host.GameHost.Frames(60);
        return saveDir;
    }

    // Runs typed commands; returns what they answered (errors included).
    static string Type(params string[] lines)
    {
        // Every line writes into the same writer, so the result is all answers joined in order. An
        // empty string means no command reported anything.
        StringWriter output = new StringWriter();
        foreach (string line in lines)
        {
            Host.GameHost.Command(line, output);
        }
        return output.ToString();
    }

    static void Click(string path)
    {
        // Requiring an empty answer fails the test at once when the path is missing or the target
        // takes no tap. The ten frames let the UI react before the next check.
        Assert.Equal("", Type("click " + path, "frames 10"));
    }

    static bool Shown(string path, string text)
    {
        // The "path: " prefix and trailing newline match the whole text of that one element. For
        // example, "500" does not match a line showing "5000".
        return Type("show").Contains(path + ": " + text + "\n");
    }

    // The reward panel's continue tap, which pays what the panel shows.
    const string RewardPanel = "rewardPanel(Clone)/bk";

    [Fact]
    public void AShopPurchaseGrantsItsGemsOnlyWhenTheStoreAnswersPaidAndOnlyOnce()
    {
        StartGame();
        Click("Canvas/MainMenu/OpenShopUI");
        Click("Canvas/BuyToken/BuyGemGrp/GemTier3BTN");
        // The store answered unpaid, so the fresh save still holds its starting 0 gems.
        Assert.Equal(0, GlobalPersistanceData.GetGemCount());

        StandInStore.AnswerPaid = true;
        Click("Canvas/BuyToken/BuyGemGrp/GemTier3BTN");
        Click(RewardPanel);
        // 350 is the third gem tier's payout, granted only after the reward panel's tap.
        Assert.Equal(350, GlobalPersistanceData.GetGemCount());
        // A second tap now gets an answer, because the panel is gone. The unchanged 350 on the
        // next line shows that the payout happened only once.
        Assert.NotEqual("", Type("click " + RewardPanel));
        Assert.Equal(350, GlobalPersistanceData.GetGemCount());
    }

    [Fact]
    public void ATankTooDearOpensTheNotEnoughPromptWhoseYesOpensTheShop()
    {
        StartGame();
        Click("Canvas/MainMenu/TankCanvases0/tanks/tank1001");
        Click("Canvas/MainMenu/UnlockThisTankBTN");
        Assert.True(Shown("Canvas/TokenNotEnogh/countTXT", "500"));
        Assert.True(Shown("Canvas/TokenNotEnogh/TokenNotEnoghText", "Text 42"));

        Click("Canvas/TokenNotEnogh/YesBTN");
        Type("frames 30");
        // Yes closes the prompt before the shop opens, so its count text is no longer shown.
        Assert.False(Shown("Canvas/TokenNotEnogh/countTXT", "500"));
        Assert.True(Shown("Canvas/BuyToken/BuyGemGrp/GemTier2BTN/Text", "$ 0.99"));
        // the coin tiers take no tap until their tab is chosen
        Assert.StartsWith("error:", Type("click Canvas/BuyToken/BuyCoinGrp/CoinTier2BTN"));
        Type("toggle CoinGrpToggle on", "frames 5");
        Assert.True(Shown("Canvas/BuyToken/BuyCoinGrp/CoinTier2BTN/Text", "$ 0.99"));
    }

    [Fact]
    public void RemoveAdsKeepsInterstitialsUnpaidAndTheNoAdsFlagWhenPaid()
    {
        StartGame();
        Click("Canvas/CloseAD/btn");
        Assert.False(AdMgr.Instance.isNoInterAd);
        // "find" reports each matching object as active or inactive. An unpaid purchase leaves the
        // remove-ads button visible.
        Assert.Contains("CloseAD/btn active", Type("find btn"));

        StandInStore.AnswerPaid = true;
        Click("Canvas/CloseAD/btn");
        Assert.True(AdMgr.Instance.isNoInterAd);
        Assert.True(ES2.Load<bool>(AdMgr.noAdKey));
        Assert.Contains("CloseAD/btn inactive", Type("find btn"));
    }

    [Fact]
    public void AnUnpaidSubscriptionGivesNoVipAndWithoutARenewingReceiptVipEndsAtTheNextLaunch()
    {
        string save = StartGame();
        Click("Canvas/MainMenu/SubscribShowBt");
        Click("Canvas/Subscrib/subscribBt");
        Assert.False(SubscriptionCtrl.isSubcrib);
        Assert.Equal(0, SubscribCtrl.subscribState.Value);
        Assert.Contains("SubscribShowBt active", Type("find SubscribShowBt"));

        StandInStore.AnswerPaid = true;
        Click("Canvas/Subscrib/subscribBt");
        Assert.True(SubscriptionCtrl.isSubcrib);
        Assert.Equal(2, SubscribCtrl.subscribState.Value);

        // the store's products hold no auto-renewing receipt: the check at launch ends the VIP
        StartGame(save);
        Assert.False(SubscriptionCtrl.isSubcrib);
        Assert.Equal(0, SubscribCtrl.subscribState.Value);
    }

    [Fact]
    public void AMainMenuGemVideoPaysOncePerVideo()
    {
        StartGame();
        Click("Canvas/MainMenu/TankCanvases0/tanks/tank1001");
        Click("Canvas/MainMenu/UnlockWatchAdBTN");
        Click(RewardPanel);
        // One video pays 25 gems through the reward panel.
        Assert.Equal(25, GlobalPersistanceData.GetGemCount());

        // the button waits out its cooldown: a second tap plays no video
        Type("click Canvas/MainMenu/UnlockWatchAdBTN", "frames 10", "click " + RewardPanel);
        Assert.Equal(25, GlobalPersistanceData.GetGemCount());
    }

    [Fact]
    public void WithNoVideoTheNoFillDialogShowsThenTheNoNetworkOneAndNothingIsPaid()
    {
        StartGame();
        StandInAds.NoAds = true;
        Click("Canvas/MainMenu/TankCanvases0/tanks/tank1001");
        Click("Canvas/MainMenu/UnlockWatchAdBTN");
        Assert.Contains("NetWork/noFillObj active", Type("find noFillObj"));
        Assert.Equal(1f, NetWork.Instance.canvasGroup.alpha);

        // offline, five seconds on the dialog turns to the no-network one
        Application.internetReachability = NetworkReachability.NotReachable;
        Type("frames 160");
        Assert.Contains("NetWork/noNetObj active", Type("find noNetObj"));
        Assert.Contains("NetWork/noFillObj inactive", Type("find noFillObj"));
        Assert.Equal(0, GlobalPersistanceData.GetGemCount());
    }

    [Fact]
    public void TheRankButtonHandsOnToGameCenterAndADeathSubmitsTheModesScores()
    {
        StartGame();
        Click("AchievementOpenBtn");
        Click("Canvas/Achievement/GCBtn");

        List<string> boards = new List<string>();
        // Records each leaderboard name the score submission reports. It is unhooked at the end so
        // later tests do not add to this list.
        KTGameCenter.GCScoreSubmittedHandler submitted = (board, error) => boards.Add(board);
        KTGameCenter.SharedCenter().GCScoreSubmitted += submitted;
        // Clearing both contexts before loading scene 1 keeps menu entities out of the battle.
        Contexts.sharedInstance.game.DestroyAllEntities();
        Contexts.sharedInstance.input.DestroyAllEntities();
        SceneManager.LoadScene(1);
        GlobalPersistanceData.isGuidance = false;
        Host.GameHost.Frames(90);
        GameEntity mine = null;
        foreach (GameEntity tank in Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank).GetEntities())
        {
            if (tank.iD.ID == MyInfoData.ID && tank.hasGameObject) mine = tank;
        }
        // Dropping invincibility and setting health to 0 forces a death. The five frames that
        // follow let it submit the scores.
        mine.isInvincible = false;
        mine.ReplaceCurrentHealth(0f);
        Host.GameHost.Frames(5);
        KTGameCenter.SharedCenter().GCScoreSubmitted -= submitted;

        Assert.Contains("endless_bestkill", boards);
        Assert.Contains("endless_hilevel", boards);
    }

    [Fact]
    public void AShareFromTheRewardPanelThatPostsNothingPaysNoGems()
    {
        StartGame();
        Click("Canvas/MainMenu/TankCanvases0/tanks/tank1001");
        Click("Canvas/MainMenu/UnlockWatchAdBTN");
        // ShareAward is read before the share tap, so the check compares the flag with its own
        // earlier value.
        bool award = MyAchievementData.Instance.ShareAward.Value;
        Click(RewardPanel + "/Share");
        Assert.Equal(0, GlobalPersistanceData.GetGemCount());
        Assert.Equal(award, MyAchievementData.Instance.ShareAward.Value);
    }
}
