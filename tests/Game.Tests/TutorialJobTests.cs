using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static Play;

// The first battle's tutorial on a fresh save, and the revive by video on the endless mode's
// game-over panel, played from the main menu as the player plays them.
[Collection("Saves")]
public class TutorialJobTests {

    // A fresh save (the tutorial not done unless told) starts the endless battle from the menu.
    // A start after the first one in the process puts the game's events back as new, so the
    // listener is added after it.
    static GameContext StartBattle(bool tutorialDone, UnityAction<GuidanceState> record = null) {
        string dir = Path.Combine(Path.GetTempPath(), "tutorial-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        if (tutorialDone) ES2.Save(true, "isGuidance");
        Host.GameHost.Start(dir);
        if (record != null) GameEvent.evtGameGuidance.AddListener(record);
        Do("frames 60", "click LimitModeBTN", "frames 300");
        return Contexts.sharedInstance.game;
    }

    static GameEntity Tank(GameContext game, int id) {
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID == id && tank.hasGameObject) return tank;
        return null;
    }

    [Fact]
    public void TheFirstBattleRunsTheTutorialToItsEndAndSavesItDone() {
        List<GuidanceState> steps = new List<GuidanceState>();
        UnityAction<GuidanceState> record = steps.Add;
        try {
            GameContext game = StartBattle(false, record);
            // the tip and the arrow on the joystick
            string start = Do("show");
            Assert.Contains("guidTip/guidTipTxt: Text 139", start);
            Assert.Contains("easytouch(Clone)/tip/Text: Text 138", start);
            Assert.Null(Tank(game, 201));

            // drive right onto the exp pickup: the level-up brings the tutorial's AI and the fire tip
            Do("joystick Move 1 0", "frames 90", "joystick Move 0 0", "frames 30");
            Assert.Contains("easytouch(Clone)/tip/Text: Text 143", Do("show"));
            Assert.NotNull(Tank(game, 201));
            Do("click Canvas/UpSkill/panel/skill1", "frames 5");

            // fire at it until it is dead: the tips go, the tutorial's end is shown
            for (int i = 0; i < 20 && !steps.Contains(GuidanceState.OnKillAi); i++) Do("click scenes1", "frames 30");
            string passed = Do("frames 40", "show");
            Assert.DoesNotContain("guidTipTxt", passed);
            Assert.Contains("guidFinish(Clone)/guidpassed/Text: Text 144", passed);
            Assert.False(ES2.Exists("isGuidance"));

            // then the 3-2-1 count: the battle proper with all its AI, and the tutorial saved as done
            Do("frames 300");
            Assert.Equal(new[] { GuidanceState.Start, GuidanceState.CloseGameCam, GuidanceState.CreatDestination, GuidanceState.StartMove,
                GuidanceState.OnEatEXP, GuidanceState.OnUpSkill, GuidanceState.OnKillAi, GuidanceState.OnGuidFinish }, steps.Distinct());
            Assert.False(GlobalPersistanceData.isGuidance);
            Assert.True(ES2.Load<bool>("isGuidance"));
            Assert.True(game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.AI)).count > 1);
        } finally {
            GameEvent.evtGameGuidance.RemoveListener(record);
        }
    }

    [Fact]
    public void AfterAGoodEndlessRunTheDeadPlayerWatchesAVideoAndRevivesWithTheBuff() {
        GameContext game = StartBattle(true);
        GameEntity mine = Tank(game, MyInfoData.ID);
        List<GameEntity> ais = new List<GameEntity>();
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.isAI && tank.hasGameObject) ais.Add(tank);

        // three kills make the run good enough for the revive offer (AdMgr.Bigrevivekill)
        for (int i = 0; i < 3; i++) {
            ShotDead(game, ais[i], mine);
            Do("frames 5");
        }
        ShotDead(game, mine, ais[3]);
        Do("frames 90");
        GameOverUIController panel = UnityEngine.Object.FindObjectOfType<GameOverUIController>();
        Assert.True(mine.noHealth.noHealth);
        Assert.Equal(1f, panel.reviveCanvasGroup.alpha);

        // the revive button plays the video, which the ad stand-in completes at once
        Do("click GameOverUI(Clone)/revive/reviveUIBtn", "frames 5");

        Assert.False(mine.noHealth.noHealth);
        Assert.Equal(mine.health.Health, mine.currentHealth.currentHealth);
        Assert.True(mine.isInvincible);
        Assert.True(mine.hasRevive);
        Assert.False(GameCtrl.instance.canRevice);
        Assert.False(panel.inGameOver);

        // AdMgr.reviveCount (1) video revive used: the next death offers none
        ShotDead(game, mine, ais[3]);
        Do("frames 90");
        Assert.True(mine.noHealth.noHealth);
        Assert.Equal(0f, panel.reviveCanvasGroup.alpha);
    }
}
