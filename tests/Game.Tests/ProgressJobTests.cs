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
        GameEntity mine = MyTank();
        mine.isInvincible = false;
        GameEntity shell = Contexts.sharedInstance.game.CreateEntity();
        shell.AddID(mine.iD.ID + 1);
        shell.AddName("shooter");
        shell.AddPosition(mine.position.position);
        shell.AddAttackRange(1);
        shell.AddHurtValue(mine.currentHealth.currentHealth);
        shell.AddShellType(ShellTypeEnum.PaoDan);
        shell.isShell = true;
        shell.AddCreatHit(mine.gameObject.gameObject);
        Host.GameHost.Frames(120);
        // the chest skipped, the results show (their buttons take taps once a level-up has shown)
        Do("click GameOverUI(Clone)/top/continueBt", "frames 10");
    }

    [Fact]
    public void J18AFreeVideoPlaysAnUnownedTankUntilItsTrialTimeEnds() {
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
    public void J20ATankUpgradePaidWithCoinsIsSpeededByVideoAndFinishesAfterItsTime() {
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
    }

    [Fact]
    public void J21ASkillLevelIsBoughtAtItsConfigCostAndRefusedWhenCoinsAreShort() {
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
    public void J22ARoundCountsAGameAndTheReachedStepIsClaimedOnce() {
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
    public void J23ARoundCountsTowardADailyTaskClaimedOnceAndANewDayDealsFreshTasks() {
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
    public void J24ALoginADayLaterCountsTheStreakAndReArmsTheDailyBonuses() {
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
    public void J25TheSignInAwardIsOfferedOnceOnAReturnToTheMenuFiveMinutesIntoTheGame() {
        StartMenu();
        // a launch on this save: nothing signed yet; the game was opened five minutes ago
        SubscriptionCtrl subscription = MonoSingleton<SubscriptionCtrl>.Instance;
        subscription.Init();
        typeof(SubscriptionCtrl).GetField("openGameTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(subscription, DateTime.Now.AddSeconds(-301));

        Do("click LimitModeBTN", "frames 200");
        LoseTheRound();
        Do("frames 200", "click GameOverUI(Clone)/Mid/backtoMainUIBtn", "frames 200");
        int coins = GlobalPersistanceData.GetCoinCount();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("rewardPanel(Clone)/bk/rewardTxt: Text 148", Do("show"));
        Do("click rewardPanel(Clone)/bk", "frames 30");

        Assert.Equal(coins + SignAwardCtrl.signAwardCoin, GlobalPersistanceData.GetCoinCount());
        Assert.True(ES2.Load<bool>("isShowSigned"));
        // the next return to the menu offers it no more
        SceneManager.LoadScene(0);
        Host.GameHost.Frames(60);
        Assert.DoesNotContain("Text 148", Do("show"));
    }

    [Fact]
    public void J26TheOfflineSceneOpensFromTheMenuKeepsTheOfflineTimeAndBackReturnsToTheMenu() {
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
    public void J27TheGiftPackOfferedWhenTheShopClosesIsNotGrantedByAnUnpaidPurchase() {
        StartMenu();
        // a launch on this save (no pack shown today), after a demo tank was offered (TankFreeManager.MarkCurrentFreeTank)
        MonoSingleton<SubscriptionCtrl>.Instance.Init();
        TankFreeManager free = Singleton<TankFreeManager>.Instance;
        free.demoTankId = 6001;
        free.MarkCurrentFreeTank();
        int coins = GlobalPersistanceData.GetCoinCount();
        int gems = GlobalPersistanceData.Instance.MyGem.Value;

        Do("click Canvas/MainMenu/OpenShopUI", "frames 30", "click Canvas/BuyToken/CloseWindowBTN", "frames 60");
        string pack = Do("show");
        Assert.Contains("Canvas/TankFree/gemCountTxt: " + free.GetMainDemoInfo().rewardGemCount, pack);
        Assert.True(ES2.Load<bool>("isShowTodayGiftPackage"));

        // the billing stand-in answers unpaid: nothing is granted
        Do("click Canvas/TankFree/freeBuyBt", "frames 60");
        Assert.Equal(coins, GlobalPersistanceData.GetCoinCount());
        Assert.Equal(gems, GlobalPersistanceData.Instance.MyGem.Value);
        Assert.False(GlobalPersistanceData.GetTankCommodity(6001).Owned.Value);
    }
}
