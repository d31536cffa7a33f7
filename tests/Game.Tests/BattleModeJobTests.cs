using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The battle's modes and screens, played as the player plays them: the battle royale's zone and air
// drops, the time-limit prop battle, the kill feed and ranking, dying and reviving, and the
// first-battle tutorial. Each battle starts from the main menu on a fresh save.
[Collection("Saves")]
public class BattleModeJobTests {

    // A returning player (the tutorial done, the modes open) clicks a mode button; the battle runs
    // past its 3-2-1 countdown.
    static GameContext StartBattle(string button) {
        string dir = Path.Combine(Path.GetTempPath(), "battle-mode-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        ES2.Save(true, "isGuidance");
        ES2.Save(true, "MidModleUnLock");
        ES2.Save(true, "HightModleUnLock");
        Host.GameHost.Start(dir);
        Do("frames 60", "click " + button, "frames 300");
        return Contexts.sharedInstance.game;
    }

    [Fact]
    public void TheShrinkingZoneHurtsTanksOutsideItAndADropDrivenOverGivesItsProp() {
        GameContext game = StartBattle("midModleBTN");
        GameEntity zone = game.GetGroup(GameMatcher.Battle).GetSingleEntity();
        // each gas hit, with whether the tank was outside the zone then
        List<bool> gasHitOutside = new List<bool>();
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityUpdated += (group, tank, index, previous, component) => {
            foreach (UpdateHealthObject change in tank.updateHealth.updateHealthList)
                // the gas's hurt: from no tank (a shell's has its shooter's id)
                if (change.updateType == UpdateHealthType.attackByBattleGas && change.attackID == 0 && change.health < 0)
                    gasHitOutside.Add(Vector3.Distance(tank.position.position, zone.battleValue.point) > zone.battleValue.length - 3f);
        };

        // the player drives over the nearest air drop, inside the zone
        GameEntity mine = Mine(game);
        GameEntity drop = null;
        foreach (GameEntity d in game.GetGroup(GameMatcher.AllOf(GameMatcher.BattleAirdrop, GameMatcher.BattlePropType)).GetEntities())
            if (drop == null || Vector3.Distance(d.position.position, mine.position.position) < Vector3.Distance(drop.position.position, mine.position.position)) drop = d;
        BattlePropType type = drop.battlePropType.value;
        Vector3 at = drop.position.position;
        DriveTo(mine, () => at, () => !drop.isEnabled || drop.isDestroy, 3000);

        Assert.True(!drop.isEnabled || drop.isDestroy);
        if (type == BattlePropType.throungh) Assert.True(mine.through.through);
        else if (type == BattlePropType.rebound) Assert.True(mine.elastic.elastic);
        else if (type == BattlePropType.blood || type == BattlePropType.grass || type == BattlePropType.moreAttack)
            Assert.Equal(type, mine.haveWhichPropType.battlePropType);

        // then drives north through the first stage while the zone closes in
        Do("keydown W", "frames 1500", "keyup W");
        Assert.True(zone.battleIndex.index > 1 || zone.battleComfigure.type > 1);
        Assert.NotEmpty(gasHitOutside);
        Assert.DoesNotContain(false, gasHitOutside);
    }

    [Fact]
    public void InThePropBattleADeadPlayerCountsDownAndRevivesWithFullHealthAndTheBuff() {
        GameContext game = StartBattle("hightModleBTN");
        GameEntity mine = Mine(game);
        Assert.DoesNotContain("reviveText", Do("show"));

        ShotDead(game, mine);
        Do("frames 2");
        Assert.True(mine.noHealth.noHealth);
        // the revive panel counts down 5 steps of a second, then closes
        Do("frames 60");
        Assert.Contains("Canvas/PropUI/canvas1/reviveText: Text 120", Do("show"));
        Do("frames 150");
        Assert.DoesNotContain("reviveText", Do("show"));

        Assert.False(mine.noHealth.noHealth);
        Assert.Equal(mine.health.Health, mine.currentHealth.currentHealth);
        Assert.True(mine.isInvincible);
        Assert.True(mine.hasRevive);
    }

    [Fact]
    public void ThePropBattlesTimerCountsDownOnScreenEndsTheMatchAndAReplayStartsTheRankingAfresh() {
        GameContext game = StartBattle("hightModleBTN");
        GameEntity mine = Mine(game);
        mine.isInvincible = true;

        Do("frames 300");
        string screen = Do("show");
        Do("frames " + (AdMgr.PorpTimeConfig * FPSCtrl.FPS));
        string end = Do("show");
        // no kind of pickup lies on the map more than its MaxCount (6) at once
        var kinds = UnityEngine.Object.FindObjectsOfType<PropModleBaseCtrl>().GroupBy(p => p.propsModleType);
        Assert.Equal(5, kinds.Count());
        Assert.All(kinds, kind => Assert.InRange(kind.Count(), 1, 6));

        // 2:00 less the time gone
        Assert.Contains("Canvas/PropUI/canvasGroup/text: 01:", screen);
        // time is up: the chest, then the results come up with the player's rank
        Assert.Contains("Canvas/PropUI/canvasGroup/text: 0", end);
        Assert.Contains("GameOverUI(Clone)/Mid/rankText:", Do("click GameOverUI(Clone)/top/continueBt", "frames 10", "show"));

        // the replay keeps the scene: the ranking drops the round's entries, and the player's comes back with the new tank
        Assert.Equal("", Do("frames 200", "click GameOverUI(Clone)/Mid/replayBtn", "frames 1"));
        Assert.False(ChartCtrl.TankScore.ContainsKey(MyInfoData.ID));
        Do("frames 10");
        Assert.Equal(0f, ChartCtrl.TankScore[MyInfoData.ID]);
    }

    [Fact]
    public void TwoKillsInARowAreAnnouncedAndLiftThePlayerOnTheRanking() {
        GameContext game = StartBattle("LimitModeBTN");
        GameEntity mine = Mine(game);
        List<GameEntity> ais = new List<GameEntity>();
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID != MyInfoData.ID && tank.hasGameObject) ais.Add(tank);

        ShotDead(game, ais[0], mine);
        Do("frames 5");
        ShotDead(game, ais[1], mine);
        Do("frames 5");
        string screen = Do("show");

        Assert.Equal(2, mine.score.score);
        Assert.Contains("skillTip(Clone)/ani/tipTxt:", screen);
        Assert.Contains("Canvas/BattleUI/killMsgT:", screen);
        // the ranking counts the player's kills (the board's rows may hold earlier rounds of the run)
        Assert.Equal(2, ChartCtrl.MyKillCount);
    }

    [Fact]
    public void APlayersShellThatCritsDealsDoubleDamageAndShowsTheCritOnScreen() {
        GameContext game = StartBattle("LimitModeBTN");
        GameEntity mine = Mine(game);
        // the tank's own crit chance, raised to sure
        mine.ReplaceCrit(1f);
        // the hurts of the player's shells
        List<float> hurts = new List<float>();
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityUpdated += (group, tank, index, previous, component) => {
            foreach (UpdateHealthObject change in tank.updateHealth.updateHealthList)
                if (change.attackID == MyInfoData.ID && change.health < 0) hurts.Add(change.health);
        };

        // the player drives up to the nearest AI and taps to fire at it
        for (int shot = 0; shot < 6 && hurts.Count == 0; shot++) {
            GameEntity near = null;
            foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
                if (tank.isAI && tank.hasGameObject && (near == null || Vector3.Distance(tank.position.position, mine.position.position) < Vector3.Distance(near.position.position, mine.position.position)))
                    near = tank;
            DriveTo(mine, () => near.position.position, () => mine.hasLockTarget && Vector3.Distance(mine.position.position, near.position.position) < 7f, 600);
            if (mine.hasLockTarget) Do("click scenes1", "frames 30");
        }
        string screen = Do("show");

        Assert.NotEmpty(hurts);
        Assert.Equal(-2f * mine.attack.attack, hurts[0], 3);
        Assert.Contains("Canvas/CritUI/CritText: " + Mathf.RoundToInt(2f * mine.attack.attack), screen);
    }
}
