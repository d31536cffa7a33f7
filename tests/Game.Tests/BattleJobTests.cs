using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The player's jobs in battle, played as the player plays them: driving, firing, the active skill,
// pickups and level up, the skill choice, and the AI tanks. Each battle starts from the main menu
// (the Endless button) on a save where the tutorial is done and the default tank is owned.
[Collection("Saves")]
public class BattleJobTests {

    static GameContext StartBattle() {
        string dir = Path.Combine(Path.GetTempPath(), "battle-job-tests-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("GAME_SAVE_DIR", dir);
        ES2.Save(true, "isGuidance");
        ES2.Save(new Dictionary<int, bool> { { 1003, true } }, "AllTanks");
        Host.GameHost.Start(dir);
        Do("frames 30", "click Canvas/MainMenu/LimitModeBTN", "frames 200");
        return Contexts.sharedInstance.game;
    }

    static GameEntity NearestExp(GameContext game, GameEntity tank) {
        GameEntity best = null;
        foreach (GameEntity prop in game.GetGroup(GameMatcher.PropExp).GetEntities())
            if (prop.hasPosition && (best == null || Vector3.Distance(prop.position.position, tank.position.position) < Vector3.Distance(best.position.position, tank.position.position)))
                best = prop;
        return best;
    }

    // The path of the skill choice button that offers the skill, or null.
    static string Offer(string skill) {
        foreach (string line in Do("show").Split('\n'))
            if (line.StartsWith("Canvas/UpSkill/panel/skill") && line.Trim().EndsWith(": " + skill))
                return line.Substring(0, line.IndexOf("/Text:"));
        return null;
    }

    [Fact]
    public void TheJoystickDrivesTheTankTheWayItIsPushedAndTheCameraFollows() {
        GameContext game = StartBattle();
        GameEntity mine = Mine(game);
        Vector3 start = mine.gameObject.gameObject.transform.position;
        float cameraX = Camera.main.transform.position.x;

        Do("joystick Move 1 0", "frames 30", "joystick Move 0 0", "frames 30");

        Vector3 end = mine.gameObject.gameObject.transform.position;
        Assert.InRange(end.x - start.x, 4f, 6f);
        Assert.Equal(start.z, end.z, 2);
        Assert.Equal(90f, mine.rotation.rotation.eulerAngles.y, 1);
        Assert.True(Camera.main.transform.position.x > cameraX + 2f);
    }

    [Fact]
    public void ATapOnTheGameViewFiresAtTheLockedTankAndItsHealthBarDrops() {
        GameContext game = StartBattle();
        GameEntity mine = Mine(game);
        GameEntity target = null;
        for (int shot = 0; shot < 6 && (target == null || target.currentHealth.currentHealth == target.health.Health); shot++) {
            // the nearest AI
            GameEntity near = null;
            foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
                if (tank.isAI && tank.hasGameObject && (near == null || Vector3.Distance(tank.position.position, mine.position.position) < Vector3.Distance(near.position.position, mine.position.position)))
                    near = tank;
            DriveTo(mine, () => near.position.position, () => mine.hasLockTarget && Vector3.Distance(mine.position.position, near.position.position) < 7f, 600);
            if (!mine.hasLockTarget) continue;
            target = mine.lockTarget.now;
            // a touch that hardly moves the stick ends with its own touch-up, not the next tap's
            Do("joystick Move 0.001 0", "frames 1", "joystick Move 0 0", "frames 1");
            Do("click scenes1", "frames 30");
        }

        Assert.NotNull(target);
        Assert.Equal(MyInfoData.ID, target.hurtByWho.id);
        Assert.True(target.gameObject.gameObject.GetComponent<TankCtrl>().slider.value < 1f);
    }

    [Fact]
    public void TheSkillButtonRaisesTheShieldChosenOnLevelUpCoolsDownAndHeldFiresAChargedShot() {
        GameContext game = StartBattle();
        GameEntity mine = Mine(game);
        // two levels gained at once, as a big pickup can give: level 3 offers the shield
        mine.ReplaceLevel(3);
        Do("frames 1", "click Canvas/UpSkill/panel/skill0", "frames 1");
        Do("click " + Offer("Shield"), "frames 2");

        // no tank shows its shield until the shield starts
        Assert.DoesNotContain(" active ", Do("find shieldR"));
        Do("click Canvas/SkillButton", "frames 2");
        Assert.True(mine.hasDamDown);
        Assert.Contains(mine.gameObject.gameObject.name + "/shieldR active", Do("find shieldR"));
        int coolDown = Contexts.sharedInstance.input.skillButtonEntity.coolDown.tick;
        Assert.True(coolDown > 0);

        // a second press while cooling down does not start the cooldown again
        Do("frames 10", "click Canvas/SkillButton", "frames 2");
        Assert.Equal(coolDown - 12, Contexts.sharedInstance.input.skillButtonEntity.coolDown.tick);

        // the charged shot (offered from level 5 on) takes the button: held, it fires its charged shells on release
        string charged = null;
        for (int i = 0; i < 60 && charged == null; i++) {
            mine.ReplaceLevel(mine.level.Level + 1);
            Do("frames 1");
            charged = Offer("xuliFire");
            Do("click " + (charged ?? "Canvas/UpSkill/panel/skill0"), "frames 1");
        }
        Assert.NotNull(charged);
        List<bool> shells = new List<bool>();
        game.GetGroup(GameMatcher.Shell).OnEntityAdded += (g, e, i, c) => { if (e.iD.ID == mine.iD.ID) shells.Add(e.hasxuliFireShell); };
        Do("press Canvas/SkillButton", "frames 70", "release Canvas/SkillButton", "frames 10");
        Assert.NotEmpty(shells);
        Assert.DoesNotContain(false, shells);

        // levels gained until one offers the charge; once the shield has cooled down, the dash
        // leaves one view of the tank and the AI goes on thinking without an error
        mine.ReplaceLevel(4);
        for (int level = 5; level < 30 && Offer("Charge") == null; level++) {
            Do("frames 1", "click Canvas/UpSkill/panel/skill0", "frames 1");
            mine.ReplaceLevel(level);
        }
        Do("frames 1", "click " + Offer("Charge"), "frames 400");
        Vector3 start = mine.position.position;
        string log = Log("click Canvas/SkillButton", "frames 60");
        Assert.True(Vector3.Distance(start, mine.position.position) > 5f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<TankCtrl>(), t => t.gameObject.GetEntity() == mine);
        Assert.DoesNotContain("Exception: ", log);
    }

    [Fact]
    public void DrivingOverExpPickupsFillsTheBarAndLevelsTheTankUp() {
        GameContext game = StartBattle();
        GameEntity mine = Mine(game);
        float scale = mine.gameObject.gameObject.transform.localScale.x;

        for (int i = 0; i < 40 && mine.level.Level < 2; i++) {
            GameEntity exp = NearestExp(game, mine);
            DriveTo(mine, () => exp.position.position, () => !exp.isPropExp, 300);
        }
        Do("frames 30");

        Assert.Equal(2, mine.level.Level);
        Assert.Contains("Canvas/ExpUI/level: 2", Do("show"));
        Assert.True(mine.gameObject.gameObject.transform.localScale.x > scale);

        // magnets driven over until the player has one; then the tank stops with an exp pickup
        // within the magnet's range (8), and it flies to the tank
        var magnets = game.GetGroup(GameMatcher.MagnetGo);
        for (int i = 0; i < 10 && !magnets.GetEntities().Any(m => m.iD.ID == MyInfoData.ID); i++) {
            GameEntity magnet = game.GetGroup(GameMatcher.PropMagnet).GetEntities().OrderBy(m => Vector3.Distance(m.position.position, mine.position.position)).First();
            DriveTo(mine, () => magnet.position.position, () => !magnet.isPropMagnet, 1500);
        }
        GameEntity pulled = game.GetGroup(GameMatcher.PropExp).GetEntities().Where(e => Vector3.Distance(e.position.position, mine.position.position) > 9f)
            .OrderBy(e => Vector3.Distance(e.position.position, mine.position.position)).First();
        DriveTo(mine, () => pulled.position.position, () => !pulled.isEnabled || Vector3.Distance(pulled.position.position, mine.position.position) < 6f, 1500);
        Do("frames 60");
        Assert.False(pulled.isEnabled);
    }

    [Fact]
    public void OnLevelUpTheChosenSkillUpgradesTheTank() {
        GameContext game = StartBattle();
        GameEntity mine = Mine(game);
        float health = mine.health.Health;

        mine.ReplaceLevel(2);
        Do("frames 1");
        string screen = Do("show");
        Assert.Contains("Canvas/UpSkill/panel/skill2/Text:", screen);
        Do("click " + Offer("Health"), "frames 2");

        Assert.True(mine.health.Health > health);
        Assert.DoesNotContain("Canvas/UpSkill/panel", Do("show"));
    }

    [Fact]
    public void TheAITanksMoveFireAtTanksGainExpAndRaiseTheShieldAgainstAShellComingAtThem() {
        GameContext game = StartBattle();
        Dictionary<GameEntity, Vector3> start = new Dictionary<GameEntity, Vector3>();
        // each AI has the shield, as a level up gives it to an AI of a profile that uses skills
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities())
            if (tank.isAI) {
                start[tank] = tank.position.position;
                tank.aIConfigure.useSkill = true;
                tank.ReplaceSkillType(SkillTypeEnum.Shield);
            }
        bool shielded = false;
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.DamDown)).OnEntityAdded += (group, entity, index, component) => shielded |= entity.isAI;
        // the AI's shells hurting any tank (a shell's hurt carries its shooter's id)
        bool hitByAI = false;
        Action<GameEntity> watch = tank => {
            foreach (UpdateHealthObject change in tank.updateHealth.updateHealthList)
                if (change.health < 0 && change.attackID != 0 && change.attackID != MyInfoData.ID) hitByAI = true;
        };
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityAdded += (group, entity, index, component) => watch(entity);
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth)).OnEntityUpdated += (group, entity, index, previous, component) => watch(entity);

        Do("frames 900");

        int moved = 0, grown = 0;
        foreach (KeyValuePair<GameEntity, Vector3> ai in start) {
            if (ai.Key.isEnabled && Vector3.Distance(ai.Key.position.position, ai.Value) > 3f) moved++;
            if (ai.Key.isEnabled && (ai.Key.currentExp.value > 0 || ai.Key.level.Level > 1)) grown++;
        }
        Assert.True(moved >= 2);
        Assert.True(grown >= 2);
        Assert.True(hitByAI);
        Assert.True(shielded);
    }
}
