using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The progress jobs, played from the main menu as the player plays them: the free tank trial, the
// timed tank upgrade, the skill shop, achievements, daily tasks, the daily login, the sign-in award,
// the offline reward and the gift packs. Times of the real clock are moved back through the game's
// own saved or held times.
[Collection("Saves")]
public class ProgressJobTests {

    static string StartMenu() {
        string dir = Path.Combine(Path.GetTempPath(), "progress-tests-" + Guid.NewGuid().ToString("N"));
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(60);
        return dir;
    }

    /// <summary>The seconds of a "mm:ss" countdown on the screen.</summary>
    static int ShownSeconds(string path) {
        foreach (string line in Do("show").Split('\n')) {
            if (!line.StartsWith(path + ": ")) continue;
            string[] parts = line.Substring(path.Length + 2).Trim().Split(':');
            return int.Parse(parts[0]) * 60 + int.Parse(parts[1]);
        }
        return -1;
    }

    static GameEntity MyTank() {
        foreach (GameEntity tank in Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank).GetEntities()) {
            if (tank.iD.ID == MyInfoData.ID && tank.hasGameObject) return tank;
        }
        return null;
    }

    // The player's tank takes a shell of its whole health from another tank: the round is over.
    static void LoseTheRound() {
        ShotDead(Contexts.sharedInstance.game, MyTank());
        Host.GameHost.Frames(120);
        // the chest skipped, the results show (their buttons take taps once a level-up has shown)
        Do("click GameOverUI(Clone)/top/continueBt", "frames 10");
    }

    [Fact]
    public void AFreeVideoPlaysAnUnownedTankUntilItsTrialTimeEnds() {
        StartMenu();
        // Tank 8001 is on the last page, one page left of the first; it is not owned and has its free play.
        Do("click LeftTankBTN", "frames 10", "click Canvas/MainMenu/TankCanvases7/tanks/tank8001", "frames 10");
        Assert.False(GlobalPersistanceData.GetTankCommodity(8001).Owned.Value);

        Do("click LimitModeBTN", "frames 200");

        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(8001, GlobalPersistanceData.MyCurrentTankID.Value);
        Assert.Equal(3, GlobalPersistanceData.getTankFree(8001).free.Value);
        Assert.Equal(8001, ES2.Load<int>("SelectedTank"));
        Assert.False(GlobalPersistanceData.GetTankCommodity(8001).Owned.Value);

        // The round ends; the trial's two minutes are over when the player plays again.
        LoseTheRound();
        Singleton<TankFreeManager>.Instance.startFreeTime = DateTime.Now.AddSeconds(-121);
        Do("frames 200", "click GameOverUI(Clone)/Mid/replayBtn", "frames 60");

        Assert.Equal(1003, GlobalPersistanceData.MyCurrentTankID.Value);
        Assert.Equal(1003, ES2.Load<int>("SelectedTank"));
    }

    [Fact]
    public void ATankUpgradePaidWithCoinsIsSpeededByVideoFinishesAfterItsTimeAndReachesTheBattle() {
        StartMenu();
        TankUpgradeManager upgrades = Singleton<TankUpgradeManager>.Instance;
        int level = upgrades.dicTankLevel[1];
        TankUpgradeConfig config = MyInfoData.getTankUpgradeConfig(1003)[level];
        int time = int.Parse(config.consumeTime);
        GlobalPersistanceData.AddCoin(int.Parse(config.consumeCoin));
        int coins = GlobalPersistanceData.Instance.MyCoin.Value;
        const string page = "Canvas/坦克升级系统/panel/";
        Do("click upgradeOpenBt", "frames 10");
        Assert.Contains(page + "levelTxt: Lv." + (level + 1), Do("show"));

        Do("click " + page + "upgradeBt", "frames 5");
        Assert.Equal(coins - int.Parse(config.consumeCoin), GlobalPersistanceData.Instance.MyCoin.Value);
        Assert.InRange(ShownSeconds(page + "timmingTxt"), time - 5, time);
        // A video takes reducePercent of the time off.
        Do("click " + page + "reduceTime", "frames 5");
        int left = time - (int)(float.Parse(config.reducePercent) * time);
        Assert.InRange(ShownSeconds(page + "timmingTxt"), left - 5, left);
        Assert.Equal(level, upgrades.dicTankLevel[1]);

        // The rest of the time passes (the held start time moved back); the page opened again finishes it.
        upgrades.dicTankUpgradeInfo[1] = upgrades.dicTankUpgradeInfo[1].AddSeconds(-left);
        Do("click " + page + "closeBt", "frames 30", "click upgradeOpenBt", "frames 10");

        Assert.Contains(page + "levelTxt: Lv." + (level + 2), Do("show"));
        Assert.Equal(level + 1, upgrades.dicTankLevel[1]);
        Assert.False(upgrades.dicTankUpgradeInfo.ContainsKey(1));

        // The battle (the tutorial's) starts the tank with the new row's hp and attack; after the
        // tutorial's level-up its shot, no crit, takes that attack's share of the tutorial AI's health
        // bar: more than the same shot would take with the row before the upgrade.
        TankUpgradeConfig next = MyInfoData.getTankUpgradeConfig(1003)[level + 1];
        Do("click " + page + "closeBt", "frames 30", "click LimitModeBTN", "frames 300");
        GameEntity mine = MyTank();
        Assert.Equal(float.Parse(next.hp), mine.health.Health);
        Assert.Equal(float.Parse(next.attack), mine.attack.attack);
        Do("joystick Move 1 0", "frames 90", "joystick Move 0 0", "frames 30", "click Canvas/UpSkill/panel/skill1", "frames 5");
        float gain = mine.attack.attack - float.Parse(next.attack);
        mine.ReplaceCrit(0f);
        Do("click scenes1", "frames 30");
        GameEntity ai = mine.lockTarget.now;
        float taken = 1f - ai.gameObject.gameObject.GetComponent<TankCtrl>().slider.value;
        Assert.Equal(mine.attack.attack / ai.health.Health, taken, 3);
        Assert.True(taken > (float.Parse(config.attack) + gain) / ai.health.Health);
    }

    [Fact]
    public void ASkillLevelIsBoughtAtItsConfigCostAndRefusedWhenCoinsAreShort() {
        StartMenu();
        Do("click OpenSkillUpgradeUIBTN", "frames 30");
        // The shop opens on the speed-up skill (JiaSu).
        int level = GlobalPersistanceData.GetSkillLevel(SkillTypeEnum.SpeedUp);
        int price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("JiaSu" + (level + 1)).CoinCost);
        Assert.Contains("Canvas/SkillUpgrade/LevelUpCostText: " + price + "\n", Do("show"));

        GlobalPersistanceData.CostCoin(GlobalPersistanceData.GetCoinCount());
        GlobalPersistanceData.AddCoin(price - 1);
        Do("click Canvas/SkillUpgrade/UpGradeBTN", "frames 30");
        Assert.Equal(level, GlobalPersistanceData.GetSkillLevel(SkillTypeEnum.SpeedUp));
        Assert.Equal(price - 1, GlobalPersistanceData.GetCoinCount());
        Assert.Contains("Canvas/TokenNotEnogh/TokenNotEnoghText: Text 42", Do("show"));

        GlobalPersistanceData.AddCoin(1);
        Do("click Canvas/SkillUpgrade/UpGradeBTN", "frames 30");
        Assert.Equal(level + 1, GlobalPersistanceData.GetSkillLevel(SkillTypeEnum.SpeedUp));
        Assert.Equal(0, GlobalPersistanceData.GetCoinCount());
        Assert.Equal(level + 1, ES2.Load<int>("SpeedUp"));
        Assert.Contains("Canvas/SkillUpgrade/JiaSuGRP/JiaSuLevelText: LV. " + (level + 1), Do("show"));
    }

    [Fact]
    public void ARoundCountsAGameAndTheReachedStepIsClaimedOnce() {
        StartMenu();
        // one round short of the first step of the games achievement
        MyAchievementData.AddMyGameCount(int.Parse(MyInfoData.getAchievementGameCountConfigure(0).Target) - 1 - MyAchievementData.Instance.MyGameCount.Value);
        Do("click LimitModeBTN", "frames 200");
        LoseTheRound();
        Do("frames 200", "click GameOverUI(Clone)/Mid/backtoMainUIBtn", "frames 200");
        int coins = GlobalPersistanceData.GetCoinCount();
        int gems = GlobalPersistanceData.Instance.MyGem.Value;

        const string row = "Canvas/Achievement/achieveCg/AchievementItems3/";
        Do("click AchievementOpenBtn", "frames 30", "toggle Canvas/Achievement/achieveToggle on", "frames 10");
        Assert.Contains(row + "sliderText: 5/5", Do("show"));
        Do("click " + row + "reciveButton", "frames 60", "click " + row + "reciveButton", "frames 60");

        Assert.Equal(coins + 100, GlobalPersistanceData.GetCoinCount());
        Assert.Equal(gems + 5, GlobalPersistanceData.Instance.MyGem.Value);
        Assert.Equal(ReciveStatuType.Recieved, ES2.LoadList<ReciveStatuType>("MyGameCountButtonStatus")[0]);
        Assert.Contains(row + "sliderText: 5/20", Do("show"));
    }

    [Fact]
    public void ARoundCountsTowardADailyTaskClaimedOnceAndANewDayDealsFreshTasks() {
        string dir = StartMenu();
        // the day's tasks as saved at the close: the plays task (3) first, one round short of its first tier
        Host.GameHost.Stop();
        TaskConfig[] tasks = { MyInfoData.getTaskConfig(3), MyInfoData.getTaskConfig(0), MyInfoData.getTaskConfig(1), MyInfoData.getTaskConfig(2), MyInfoData.getTaskConfig(4) };
        ES2.Save<TaskConfig>(tasks, "taskInfoKey");
        ES2.Save(new List<int> { 3, 0, 1, 2, 4 }, "taskIdTaskMgr");
        int plays = int.Parse(tasks[0].level1);
        ES2.Save(plays - 1, "playTimesTaskMgr");
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(60);

        Do("click LimitModeBTN", "frames 200");
        LoseTheRound();
        // the results count the round: the task's first tier pops up
        Assert.Contains("taskTipPanel/tipTxt: Text 257", Do("show"));
        Do("frames 200", "click GameOverUI(Clone)/Mid/backtoMainUIBtn", "frames 200");
        Assert.Equal(plays, Singleton<TaskMgr>.Instance.playTimes);
        int coins = GlobalPersistanceData.GetCoinCount();

        const string item = "Canvas/Achievement/TaskPanel/itemBar/item0/";
        Do("click AchievementOpenBtn", "frames 30");
        Assert.Contains(item + "progressTxt: " + plays + "/" + tasks[0].level3, Do("show"));
        Do("click " + item + "rewardBt", "frames 60");
        // the claimed tier's button takes no more clicks
        Assert.Contains("no raycast target", Do("click " + item + "rewardBt"));
        Assert.Equal(coins + int.Parse(tasks[0].reward1.Split('|')[1]), GlobalPersistanceData.GetCoinCount());
        Assert.Empty(Singleton<TaskMgr>.Instance.unGetStateLis);

        // the next launch is on the next day: the last play moved back a day
        Host.GameHost.Stop();
        ES2.Save<DateTime>(DateTime.Now.AddDays(-1), "lastPlayTime");
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(60);
        Do("click AchievementOpenBtn", "frames 30");
        Assert.Equal(0, Singleton<TaskMgr>.Instance.playTimes);
        string screen = Do("show");
        for (int i = 0; i < 5; i++)
            Assert.Contains("Canvas/Achievement/TaskPanel/itemBar/item" + i + "/progressTxt: 0/", screen);
    }

    [Fact]
    public void ALoginADayLaterCountsTheStreakAndReArmsTheDailyBonuses() {
        string dir = StartMenu();
        // The day's share bonus and gift pack were used; the last login was an hour ago.
        MyAchievementData.SetShareAward(false);
        MyAchievementData.SetNewGiftPackge(false);
        MyAchievementData.SetMyLoginTime(DateTime.Now.AddHours(-1));
        int streak = MyAchievementData.Instance.MyAccLoginDay.Value;
        int days = MyAchievementData.Instance.LoginDay.Value;

        // A start within the day changes nothing.
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(10);
        Assert.Equal(streak, MyAchievementData.Instance.MyAccLoginDay.Value);
        Assert.False(MyAchievementData.Instance.ShareAward.Value);

        MyAchievementData.SetMyLoginTime(DateTime.Now.AddHours(-25));
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(10);
        Assert.Equal(streak + 1, MyAchievementData.Instance.MyAccLoginDay.Value);
        Assert.Equal(days + 1, MyAchievementData.Instance.LoginDay.Value);
        Assert.True(MyAchievementData.Instance.ShareAward.Value);
        Assert.True(MyAchievementData.Instance.NewGiftPackge.Value);
        Assert.Equal(DateTime.Today, ES2.Load<DateTime>("MyLoginTime"));
        Assert.Equal(streak + 1, ES2.Load<int>("MyAccLoginDay"));

        // Two days away breaks the streak.
        MyAchievementData.SetMyLoginTime(DateTime.Now.AddHours(-49));
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(10);
        Assert.Equal(1, MyAchievementData.Instance.MyAccLoginDay.Value);
        Assert.Equal(days + 2, MyAchievementData.Instance.LoginDay.Value);
    }

    [Fact]
    public void TheSignInAwardIsOfferedOnceOnAReturnToTheMenuFiveMinutesIntoTheGame() {
        string dir = StartMenu();
        // a launch a day after the last login (the streak at day 2), nothing signed yet; the game was opened five minutes ago
        MyAchievementData.SetMyLoginTime(DateTime.Now.AddHours(-25));
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(60);
        typeof(SubscriptionCtrl).GetField("openGameTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MonoSingleton<SubscriptionCtrl>.Instance, DateTime.Now.AddSeconds(-301));
        // row 2: gems
        SignAwardConfigure day2 = MyInfoData.gameData._SignAwardConfigure[1];

        Do("click LimitModeBTN", "frames 200");
        LoseTheRound();
        Do("frames 200", "click GameOverUI(Clone)/Mid/backtoMainUIBtn", "frames 200");
        int gems = GlobalPersistanceData.Instance.MyGem.Value;
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        string shown = Do("show");
        Assert.Contains("rewardPanel(Clone)/bk/rewardTxt: Text 148", shown);
        Assert.Contains("rewardPanel(Clone)/bar/item0/rewardCountTxt: " + day2.AwardNum, shown);
        Do("click rewardPanel(Clone)/bk", "frames 30");

        Assert.Equal(gems + int.Parse(day2.AwardNum), GlobalPersistanceData.Instance.MyGem.Value);
        Assert.True(ES2.Load<bool>("isShowSigned"));
        // the next return to the menu offers it no more
        SceneManager.LoadScene(0);
        Host.GameHost.Frames(60);
        Assert.DoesNotContain("Text 148", Do("show"));
    }

    [Fact]
    public void TheOfflineSceneOpensFromTheMenuKeepsTheOfflineTimeAndBackReturnsToTheMenu() {
        StartMenu();
        // a launch an hour after the game was last closed
        ES2.Save<DateTime>(DateTime.Now.AddHours(-1), "offlineCloseTime");
        Singleton<OfflineRewardMgr>.Instance.Init();

        Do("click offlineOpenBt", "frames 30");
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Assert.InRange(Singleton<OfflineRewardMgr>.Instance.offlineTime.TotalMinutes, 59.9, 60.5);

        Do("key Escape", "frames 60");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("Canvas/MainMenu/TankID: ", Do("show"));
        Assert.InRange(Singleton<OfflineRewardMgr>.Instance.offlineTime.TotalMinutes, 59.9, 60.5);
    }

    [Fact]
    public void TheGiftPackOfferedWhenTheShopClosesIsNotGrantedByAnUnpaidPurchase() {
        string dir = StartMenu();
        // a launch on the third day since the first start, no pack shown today: the unpaid row's day-3 package, 2
        ES2.Save<DateTime>(DateTime.Now.AddDays(-2), "fistOpenGameTimeKey");
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(60);
        GiftPackageConfigure package = MyInfoData.gameData._GiftPackageConfigure[1];
        int coins = GlobalPersistanceData.GetCoinCount();
        int gems = GlobalPersistanceData.Instance.MyGem.Value;

        Do("click Canvas/MainMenu/OpenShopUI", "frames 30", "click Canvas/BuyToken/CloseWindowBTN", "frames 60");
        string pack = Do("show");
        Assert.Contains("Canvas/GiftPackage/coinTxt: " + package.Coin, pack);
        Assert.Contains("Canvas/GiftPackage/gemTxt: " + package.Gem, pack);
        Assert.Contains("Canvas/GiftPackage/tankTxt: " + package.Tank, pack);
        Assert.Contains("Canvas/GiftPackage/priceTxt: " + package.Value, pack);
        Assert.True(ES2.Load<bool>("isShowTodayGiftPackage"));

        // the billing stand-in answers unpaid: nothing is granted
        Do("click Canvas/GiftPackage/buyBt", "frames 60");
        Assert.Equal(coins, GlobalPersistanceData.GetCoinCount());
        Assert.Equal(gems, GlobalPersistanceData.Instance.MyGem.Value);
        Assert.False(GlobalPersistanceData.GetTankCommodity(int.Parse(package.Tank)).Owned.Value);

        // paid (this test's own call): the package's coins, gems and tank
        UnityEngine.Purchasing.StandInStore.AnswerPaid = true;
        try {
            Do("click Canvas/GiftPackage/buyBt", "frames 60");
        } finally {
            UnityEngine.Purchasing.StandInStore.AnswerPaid = false;
        }
        Do("click rewardPanel(Clone)/bk", "frames 30");
        Assert.Equal(coins + int.Parse(package.Coin), GlobalPersistanceData.GetCoinCount());
        Assert.Equal(gems + int.Parse(package.Gem), GlobalPersistanceData.Instance.MyGem.Value);
        Assert.True(GlobalPersistanceData.GetTankCommodity(int.Parse(package.Tank)).Owned.Value);

        // closing the shop again the same day shows nothing
        Do("click Canvas/GiftPackage/closeBt", "click Canvas/MainMenu/OpenShopUI", "frames 30", "click Canvas/BuyToken/CloseWindowBTN", "frames 60");
        Assert.DoesNotContain("Canvas/GiftPackage/", Do("show"));
    }
}
