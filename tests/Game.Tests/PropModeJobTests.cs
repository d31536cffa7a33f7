using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;
using Entitas;

// The time-limit prop battle's props, played from the main menu on a returning player's save: the
// pickups that come up on the map, and the props the tanks take from them and use.
[Collection("Saves")]
public class PropModeJobTests {

    // The tutorial done and the modes open, the player clicks the prop battle; it runs past its
    // 3-2-1 countdown and the first pickups come up.
    static GameContext StartPropBattle() {
        string dir = Path.Combine(Path.GetTempPath(), "prop-mode-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        ES2.Save(true, "isGuidance");
        ES2.Save(true, "MidModleUnLock");
        ES2.Save(true, "HightModleUnLock");
        Host.GameHost.Start(dir);
        Do("frames 60", "click hightModleBTN", "frames 300");
        return Contexts.sharedInstance.game;
    }

    [Fact]
    public void APropPickupDrivenOverGivesThePlayerItsProp() {
        GameContext game = StartPropBattle();
        GameEntity mine = Mine(game);
        mine.isInvincible = true;
        // the first pickups come up; the nearest of them
        Do("frames 300");
        PropModleBaseCtrl pickup = null;
        foreach (PropModleBaseCtrl p in UnityEngine.Object.FindObjectsOfType<PropModleBaseCtrl>())
            if (pickup == null || Vector3.Distance(p.transform.position, mine.position.position) < Vector3.Distance(pickup.transform.position, mine.position.position)) pickup = p;
        Assert.Equal(PropsModleType.none, mine.haveWhichPropType.propsType);

        // the player drives over it
        DriveTo(mine, () => pickup.transform.position, () => mine.haveWhichPropType.propsType != PropsModleType.none, 3000);
        Do("frames 29");

        Assert.Equal(pickup.propsModleType, mine.haveWhichPropType.propsType);
        Assert.True(mine.haveWhichPropType.type);
        // the pickup flew to the tank and is gone from the map
        Assert.DoesNotContain(pickup, UnityEngine.Object.FindObjectsOfType<PropModleBaseCtrl>());
    }

    [Fact]
    public void ATankThatUsesAMoreAttackPropFiresFreeForItsTimeThenLosesIt() {
        GameContext game = StartPropBattle();
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID == MyInfoData.ID) tank.isInvincible = true;
        IGroup<GameEntity> boosted = game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill));
        GameEntity user = null;
        int frames = 0;
        // the AI tanks take props from the pickups and use them in the fight: the more-attack pickups lie under one
        Do("frames 300");
        GameEntity ai = null;
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID != MyInfoData.ID && tank.hasGameObject) ai = tank;
        foreach (PropModleBaseCtrl p in UnityEngine.Object.FindObjectsOfType<PropModleBaseCtrl>())
            if (p.propsModleType == PropsModleType.MoreAttack) p.transform.position = ai.position.position;
        for (; frames < 3600 && user == null; frames += 10) {
            Do("frames 10");
            foreach (GameEntity tank in boosted.GetEntities())
                if (tank.moreAttackPropSkill.isOn) user = tank;
        }
        Assert.NotNull(user);
        int bag = user.currentBagCount.value;

        // while on, its shots cost no shell; after the prop's 6 s it is gone
        Do("frames 60");
        Assert.True(user.hasMoreAttackPropSkill);
        Assert.True(user.currentBagCount.value >= bag);
        Do("frames 180");
        Assert.False(user.hasMoreAttackPropSkill);
    }

    [Fact]
    public void AMineLaidByATankBlowsUpUnderAnotherAndHurtsIt() {
        GameContext game = StartPropBattle();
        GameEntity mine = Mine(game), ai = null;
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank != mine && tank.hasGameObject && (ai == null || Vector3.Distance(tank.position.position, mine.position.position) < Vector3.Distance(ai.position.position, mine.position.position))) ai = tank;
        // each mine hit on the player's tank: how much
        List<float> hits = new List<float>();
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityUpdated += (group, tank, index, previous, component) => {
            foreach (UpdateHealthObject change in tank.updateHealth.updateHealthList)
                if (tank == mine && change.updateType == UpdateHealthType.mine) hits.Add(change.health);
        };
        // the player drives up to an AI tank, which uses a mine prop it took, as AIUpdateSystem issues it
        DriveTo(mine, () => ai.position.position, () => Vector3.Distance(ai.position.position, mine.position.position) <= 8f, 3000);
        PropsModleMine config = MyInfoData.getPropsModleMine(GlobalPersistanceData.Instance.minePropsModle);
        ai.ReplaceMinePropSkill(true, int.Parse(config.Count), float.Parse(config.HoldOnTime) * FPSCtrl.FPS, float.Parse(config.r), float.Parse(config.hurt));
        Do("frames 1");
        GameEntity laid = null;
        foreach (GameEntity e in game.GetEntities())
            if (e.HasComponent(GameComponentsLookup.MineValue) && !e.isDestroy) laid = e;
        Assert.NotNull(laid);
        Assert.Equal(ai.iD.ID, laid.iD.ID);

        // then onto the mine
        Vector3 at = laid.position.position;
        mine.isInvincible = false;
        DriveTo(mine, () => at, () => hits.Count > 0, 240);

        Assert.NotEmpty(hits);
        Assert.True(hits[0] <= -float.Parse(config.hurt) * 0.5f);
        Assert.False(laid.isEnabled && !laid.isDestroy);
    }

    [Fact]
    public void ATankDrivenIntoSpikeweedLosesItsHurtWhenTheSpikesRise() {
        GameContext game = StartPropBattle();
        GameEntity mine = Mine(game);
        List<float> hits = new List<float>();
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityUpdated += (group, tank, index, previous, component) => {
            foreach (UpdateHealthObject change in tank.updateHealth.updateHealthList)
                if (tank == mine && change.updateType == UpdateHealthType.spikeweed) hits.Add(change.health);
        };
        Vector3 weed = UnityEngine.Object.FindObjectOfType<SpikeweedCtrl>().transform.position;

        // the player drives onto the map's spikeweed and waits there for the spikes to come up
        DriveTo(mine, () => weed, () => Vector3.Distance(new Vector3(mine.position.position.x, 0, mine.position.position.z), weed) <= 1f, 3000);
        for (int i = 0; i < 300 && hits.Count == 0; i += 5) Do("frames 5");

        Assert.NotEmpty(hits);
        Assert.Equal(-float.Parse(MyInfoData.getSpikeConfigure().hurt), hits[0]);
    }
}
