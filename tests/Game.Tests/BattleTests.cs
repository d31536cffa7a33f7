using System.Collections.Generic;
using System.IO;
using Entitas;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The battle's rules, on a battle started as the game starts it (the host loads the Endless
// scene; TankInitCtrl calls GameCtrl.init, and GameCtrl runs LogicSystem every frame).
[Collection("Saves")]
public class BattleTests {

    static GameContext StartBattle() {
        Host.GameHost.Start(Path.Combine(Path.GetTempPath(), "battle-tests-" + System.Guid.NewGuid().ToString("N")));
        SceneManager.LoadScene(1);
        GlobalPersistanceData.isGuidance = false;
        Host.GameHost.Frames(90);
        return Contexts.sharedInstance.game;
    }

    static GameEntity Tank(GameContext game, bool mine) {
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities()) {
            if ((tank.iD.ID == MyInfoData.ID) == mine && tank.hasGameObject) {
                tank.isInvincible = false;
                return tank;
            }
        }
        return null;
    }

    // A shell of the tank with shooterId, touching target, as ShellCtrl marks it.
    static void ShellHits(GameContext game, int shooterId, GameEntity target, float hurt) {
        GameEntity shell = game.CreateEntity();
        shell.AddID(shooterId);
        shell.AddName("shooter");
        shell.AddPosition(target.position.position);
        shell.AddAttackRange(1);
        shell.AddHurtValue(hurt);
        shell.AddShellType(ShellTypeEnum.PaoDan);
        shell.isShell = true;
        shell.AddCreatHit(target.gameObject.gameObject);
    }

    [Fact]
    public void AWKeyMovesThePlayersTankForward() {
        GameContext game = StartBattle();
        GameEntity mine = Tank(game, true);
        float z = mine.position.position.z;

        Host.GameHost.Command("keydown W", new StringWriter());
        Host.GameHost.Frames(10);
        Host.GameHost.Command("keyup W", new StringWriter());

        Assert.True(mine.position.position.z > z);
        Assert.Equal(0f, mine.rotation.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void AShellThatHitsATankLowersItsHealthByTheShellsHurtValueButNotItsOwnTanks() {
        GameContext game = StartBattle();
        GameEntity mine = Tank(game, true);
        GameEntity ai = Tank(game, false);
        float aiHealth = ai.currentHealth.currentHealth;
        float myHealth = mine.currentHealth.currentHealth;

        ShellHits(game, mine.iD.ID, ai, 7);
        ShellHits(game, mine.iD.ID, mine, 7);
        Host.GameHost.Frames(1);

        Assert.Equal(aiHealth - 7, ai.currentHealth.currentHealth, 3);
        Assert.Equal(mine.iD.ID, ai.hurtByWho.id);
        Assert.Equal(myHealth, mine.currentHealth.currentHealth);
    }

    [Fact]
    public void ATankAtZeroHealthIsMarkedDeadAndItsKillersExpGrows() {
        GameContext game = StartBattle();
        GameEntity mine = Tank(game, true);
        GameEntity ai = Tank(game, false);
        int level = mine.level.Level;
        int exp = mine.currentExp.value;
        // An AI of the Endless mode is rebuilt in the frame it dies, so its death is watched.
        bool dead = false;
        game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth)).OnEntityUpdated +=
            (group, entity, index, previous, component) => { if (entity == ai && entity.noHealth.noHealth) dead = true; };

        ShellHits(game, mine.iD.ID, ai, ai.currentHealth.currentHealth);
        Host.GameHost.Frames(1);

        Assert.True(dead);
        Assert.True(mine.level.Level > level || mine.currentExp.value > exp);
    }

    [Fact]
    public void APickupTouchedIsCollectedOnce() {
        GameContext game = StartBattle();
        GameEntity mine = Tank(game, true);
        int exp = mine.currentExp.value;
        int addExp = int.Parse(MyInfoData.getExpConfigure(MyInfoData.num.ToString()).AddExp);
        GameEntity pickup = game.CreateEntity();
        pickup.AddPosition(mine.position.position);
        pickup.isPropExp = true;

        // Two touches in the same frame, as the tank's collider and its magnet may both give.
        game.CreateEntity().AddCollision(pickup, mine);
        game.CreateEntity().AddCollision(pickup, mine);
        Host.GameHost.Frames(1);

        Assert.Equal(exp + addExp, mine.currentExp.value);
        Assert.False(pickup.isPropExp);
    }
}
