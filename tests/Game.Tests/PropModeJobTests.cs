using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Entitas;

// The time-limit prop battle's props, played from the main menu on a returning player's save: the
// pickups that come up on the map, and the props the tanks take from them and use.
[Collection("Saves")]
public class PropModeJobTests {

    static string Do(params string[] lines) {
        StringWriter output = new StringWriter();
        foreach (string line in lines) Host.GameHost.Command(line, output);
        return output.ToString();
    }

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
    public void J10APropPickupDrivenOverGivesThePlayerItsProp() {
        GameContext game = StartPropBattle();
        GameEntity mine = null;
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID == MyInfoData.ID && tank.hasGameObject) mine = tank;
        mine.isInvincible = true;
        // the first pickups come up; the nearest of them
        Do("frames 300");
        PropModleBaseCtrl pickup = null;
        foreach (PropModleBaseCtrl p in UnityEngine.Object.FindObjectsOfType<PropModleBaseCtrl>())
            if (pickup == null || Vector3.Distance(p.transform.position, mine.position.position) < Vector3.Distance(pickup.transform.position, mine.position.position)) pickup = p;
        Assert.Equal(PropsModleType.none, mine.haveWhichPropType.propsType);

        // the player drives over it
        for (int i = 0; i < 3000 && mine.haveWhichPropType.propsType == PropsModleType.none; i += 5) {
            Vector3 d = pickup.transform.position - mine.position.position;
            d.y = 0;
            d.Normalize();
            Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "joystick Move {0:0.###} {1:0.###}", d.x, d.z), "frames 5");
        }
        Do("joystick Move 0 0", "frames 30");

        Assert.Equal(pickup.propsModleType, mine.haveWhichPropType.propsType);
        Assert.True(mine.haveWhichPropType.type);
        // the pickup flew to the tank and is gone from the map
        Assert.DoesNotContain(pickup, UnityEngine.Object.FindObjectsOfType<PropModleBaseCtrl>());
    }

    [Fact]
    public void J10ATankThatUsesAMoreAttackPropFiresFreeForItsTimeThenLosesIt() {
        GameContext game = StartPropBattle();
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.iD.ID == MyInfoData.ID) tank.isInvincible = true;
        IGroup<GameEntity> boosted = game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill));
        GameEntity user = null;
        int frames = 0;
        // the AI tanks take props from the pickups and use them in the fight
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
    public void J10AMineLaidByATankBlowsUpUnderAnotherAndHurtsIt() {
        GameContext game = StartPropBattle();
        // each mine hit: the tank hurt and by how much
        List<KeyValuePair<GameEntity, float>> hits = new List<KeyValuePair<GameEntity, float>>();
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityUpdated += (group, tank, index, previous, component) => {
            foreach (UpdateHealthObject change in tank.updateHealth.updateHealthList)
                if (change.updateType == UpdateHealthType.mine) hits.Add(new KeyValuePair<GameEntity, float>(tank, change.health));
        };
        // an AI tank that took a mine prop lays it as it flees
        GameEntity laid = null;
        for (int frames = 0; frames < 3600 && laid == null; frames += 5) {
            Do("frames 5");
            foreach (GameEntity e in game.GetEntities())
                if (e.HasComponent(GameComponentsLookup.MineValue) && !e.isDestroy) laid = e;
        }
        Assert.NotNull(laid);
        int owner = laid.iD.ID;
        float hurt = laid.mineValue.hurtValue;
        for (int frames = 0; frames < 300 && hits.Count == 0; frames += 5) Do("frames 5");

        // another tank ran onto it: it blew up and took the mine's hurt
        Assert.NotEmpty(hits);
        Assert.NotEqual(owner, hits[0].Key.iD.ID);
        Assert.True(hits[0].Value <= -hurt * 0.5f);
        Assert.False(laid.isEnabled && !laid.isDestroy);
    }
}
