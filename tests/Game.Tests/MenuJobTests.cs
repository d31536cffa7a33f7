using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The main menu's jobs, played as the player plays them: start a battle in each mode, browse, select
// and buy tanks, the settings, the language, the player's name and the back key. A returning player:
// the tutorial is done (ES2 "isGuidance"), saved before the game starts.
[Collection("Saves")]
public class MenuJobTests {

    static string NewSave() {
        string dir = Path.Combine(Path.GetTempPath(), "menu-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        ES2.Save(true, "isGuidance");
        return dir;
    }

    // A start of the game on this save folder: scene 0 and its Start methods.
    static void StartMenu(string dir) {
        Host.GameHost.Start(dir);
        Host.GameHost.Frames(60);
    }

    [Theory]
    [InlineData("LimitModeBTN", 1, GlobalPersistanceData.GameMode.Endless)]
    [InlineData("midModleBTN", 2, GlobalPersistanceData.GameMode.MidLevel)]
    [InlineData("hightModleBTN", 3, GlobalPersistanceData.GameMode.HighLevel)]
    [InlineData("christmasModleBTN", 4, GlobalPersistanceData.GameMode.Endless)]
    public void AModeButtonLoadsItsBattleWithTanksAfterTheCountdown(string button, int scene, GlobalPersistanceData.GameMode mode) {
        string dir = NewSave();
        // battle royale is open after 100 kills; Christmas from the lock level (5): 2000 exp is level 9
        ES2.Save(true, "MidModleUnLock");
        ES2.Save(2000, "playerExp");
        StartMenu(dir);
        List<TimingState> countdown = new List<TimingState>();
        UnityEngine.Events.UnityAction<TimingState> record = countdown.Add;
        GameEvent.eventTimming.AddListener(record);

        Do("click " + button, "frames 30");
        // the loading overlay is up, with its tip, before the battle scene comes
        string loading = Do("show");
        Do("frames 270");
        GameEvent.eventTimming.RemoveListener(record);

        Assert.Contains("Canvas/LoadingScenes/tipTxt: Text", loading);
        Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(mode, GlobalPersistanceData.CurrentGameMode);
        Assert.Equal(scene == 4, MainMenuUICtrl.isChristmasModle);
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<TankInitCtrl>());
        Assert.Equal(TimingState.Start, countdown[0]);
        Assert.Contains(TimingState.End, countdown);
        Assert.True(TestCtrl.instance.ai攻击 && TestCtrl.instance.ai移动);
        int mine = 0, ai = 0;
        foreach (GameEntity tank in Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank).GetEntities()) {
            if (!tank.hasGameObject) continue;
            if (tank.iD.ID == MyInfoData.ID) mine++;
            else ai++;
        }
        Assert.Equal(1, mine);
        Assert.True(ai > 0);
    }

    [Fact]
    public void TheTankPagesPreviewATankAndAnOwnedOneStaysSelectedAcrossANewStart() {
        string dir = NewSave();
        ES2.Save(new Dictionary<int, bool> { { 1003, true }, { 2001, true } }, "AllTanks");
        StartMenu(dir);

        // the next page turns on its first tank, 2001, which the player owns
        Do("click RightTankBTN", "frames 10");
        Assert.Contains("Canvas/MainMenu/TankID: 2001", Do("show"));
        // a tank not owned is shown with its price, and the selection stays
        Do("click tank2005", "frames 5");
        string preview = Do("show");
        Assert.Contains("Canvas/MainMenu/TankID: 2005", preview);
        Assert.Contains("Canvas/MainMenu/UnlockThisTankeCostValueText: 50", preview);
        Assert.Equal(2001, GlobalPersistanceData.MyCurrentTankID.Value);

        StartMenu(dir);
        Assert.Equal(2001, GlobalPersistanceData.MyCurrentTankID.Value);
        Assert.Contains("Canvas/MainMenu/TankID: 2001", Do("show"));
        Assert.Equal(1f, MainMenuUICtrl.Instance.TankCanvases[1].alpha);
    }

    [Fact]
    public void ATankIsBoughtWithCoinsAndWithTooFewGemsTheNotEnoughPromptOpens() {
        string dir = NewSave();
        ES2.Save(600, "MyCoin");
        StartMenu(dir);

        // tank 1001 costs 500 coins: the reward panel shows it, its Continue hands it over
        Do("click tank1001", "frames 5", "click UnlockThisTankBTN", "frames 30", "click rewardPanel(Clone)/bk", "frames 30");
        Assert.True(GlobalPersistanceData.GetTankCommodity(1001).Owned.Value);
        Assert.Equal(1001, GlobalPersistanceData.MyCurrentTankID.Value);
        Assert.Contains("Canvas/MainMenu/CoinCountText: 100", Do("show"));

        // tank 2005 costs 50 gems and the player has none
        Do("click RightTankBTN", "frames 10", "click tank2005", "frames 5", "click UnlockThisTankBTN", "frames 30");
        Assert.False(GlobalPersistanceData.GetTankCommodity(2005).Owned.Value);
        Assert.Equal(1f, UnityEngine.Object.FindObjectOfType<TokenNotEnoghUICtrl>().GetComponent<CanvasGroup>().alpha);
        string prompt = Do("show");
        Assert.Contains("Canvas/TokenNotEnogh/countTXT: 25", prompt);
        Assert.Contains("Canvas/TokenNotEnogh/TokenNotEnoghText: Text 41", prompt);

        StartMenu(dir);
        Assert.True(GlobalPersistanceData.GetTankCommodity(1001).Owned.Value);
        Assert.Equal(100, GlobalPersistanceData.Instance.MyCoin.Value);
    }

    [Fact]
    public void TheSettingsSetTheVolumeEffectsShadowsAndHandAndAreKeptAcrossANewStart() {
        string dir = NewSave();
        StartMenu(dir);

        // closed, the settings neither show nor take a change
        Assert.DoesNotContain("Canvas/Settings/", Do("show"));
        Assert.StartsWith("error:", Do("slide SFXSlider 0.3"));
        Do("click SettingsOpenBTN", "frames 20", "slide SFXSlider 0.3", "slide VFXSlider 0.4", "slide shadowSlider 0.2", "toggle LeftHandedToggle on", "frames 5");
        // MusicCtrl gives the one volume to the sounds and the music
        Assert.Equal(0.3f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel, 3);
        Assert.Equal(0.3f, DarkTonic.MasterAudio.MasterAudio.PlaylistMasterVolume, 3);

        StartMenu(dir);
        string screen = Do("click SettingsOpenBTN", "frames 20", "show");
        // the effects slider snaps to its middle stop, the shadow slider to low
        Assert.Contains("Canvas/Settings/SFXSlider: slider 0.3", screen);
        Assert.Contains("Canvas/Settings/VFXSlider: slider 0.5", screen);
        Assert.Contains("Canvas/Settings/shadowSlider: slider 0", screen);
        Assert.Equal(VFXEnum.medium, GlobalPersistanceData.getVFXType());
        Assert.Equal(TankMeshShadowEnum.low, GlobalPersistanceData.Instance.TankMeshShow.Value);
        Assert.True(GlobalPersistanceData.Instance.UseLeftHanded);
        Assert.True(SettingsCtrl.Instance.LeftHandedToggle.isOn);
        Assert.Equal(0.3f, DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel, 3);
    }

    [Fact]
    public void AChosenLanguageChangesTheTextsAndIsKept() {
        string dir = NewSave();
        StartMenu(dir);

        Assert.StartsWith("error:", Do("click Languages/French"));
        Do("click SettingsOpenBTN", "frames 20", "click openSelectLanguage", "frames 20", "click Languages/French", "frames 5");
        Assert.Contains("Canvas/MainMenu/lockTxt: French: Text 247", Do("show"));
        Do("click Languages/English", "frames 5");
        Assert.Contains("Canvas/MainMenu/lockTxt: Text 247", Do("show"));
        Do("click Languages/German", "frames 5");

        StartMenu(dir);
        Assert.Equal(Language.German, GlobalPersistanceData.GetCurrentLanguage());
        string screen = Do("show");
        Assert.Contains("Canvas/MainMenu/lockTxt: German: Text 172", screen);
    }

    [Fact]
    public void TheNameTypedInTheMenuIsKeptAndShownOverThePlayersTank() {
        string dir = NewSave();
        StartMenu(dir);

        Do("type InputFieldUI Tanker", "frames 2");
        Assert.Equal("Tanker", ES2.Load<string>("MyName"));

        StartMenu(dir);
        Assert.Equal("Tanker", MainMenuUICtrl.Instance.InputFieldUI.text);
        Do("click LimitModeBTN", "frames 300");
        Assert.Contains("Canvas/Chart/scoreItem", Do("show"));
        Assert.Contains("/nameText: Tanker", Do("show"));
    }

    [Fact]
    public void TheBackKeyClosesAPanelAsksToQuitInTheMenuPausesABattleAndLeavesTheOfflineScene() {
        string dir = NewSave();
        StartMenu(dir);
        CanvasGroup quit = GameObject.Find("AndroidBack/backGoup").GetComponent<CanvasGroup>();
        Assert.StartsWith("error:", Do("click AndroidBack/backGoup/yesBt"));

        // an open panel closes first, then the quit prompt comes
        Do("click SettingsOpenBTN", "frames 20", "key Escape", "frames 20");
        Assert.False(SettingsCtrl.Instance.GetComponent<CanvasGroup>().interactable);
        Assert.False(quit.interactable);
        Do("key Escape", "frames 20");
        Assert.True(quit.interactable);
        Assert.Equal(1f, quit.alpha);
        Do("click AndroidBack/backGoup/noBt", "frames 20");
        Assert.False(quit.interactable);

        // in battle the prompt pauses the game; back again goes on
        Do("click LimitModeBTN", "frames 300", "key Escape", "frames 20");
        Assert.True(quit.interactable);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(JoystickInputSystem.noMove);
        Do("key Escape", "frames 20");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(JoystickInputSystem.noMove);
        // closed before its fade-in ends, the prompt still comes at the next back press
        Do("key Escape", "frames 5", "click AndroidBack/backGoup/noBt", "frames 30", "key Escape", "frames 20");
        Assert.True(quit.interactable);
        Do("key Escape", "frames 20");

        // the offline reward scene goes back to the menu
        StartMenu(dir);
        Do("click offlineOpenBt", "frames 10");
        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Do("key Escape", "frames 30");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }
}
