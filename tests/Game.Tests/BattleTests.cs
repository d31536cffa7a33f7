/*
 * Starts a battle the way the game does and checks that holding W drives the player's tank forward
 * along z while it keeps facing a yaw of 0.
 */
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
        // Each call saves into its own temp folder, so no state carries over from an earlier
        // battle.
        Host.GameHost.Start(Path.Combine(Path.GetTempPath(), "battle-tests-" + System.Guid.NewGuid().ToString("N")));
        SceneManager.LoadScene(1);
        GlobalPersistanceData.isGuidance = false;
        Host.GameHost.Frames(90);
        return Contexts.sharedInstance.game;
    }

    /// <summary>
    /// Returns the first tank with a game object that is or isn't the player's, as `mine` asks,
    /// after clearing its invincibility; null if there is none.
    /// </summary>
    static GameEntity Tank(GameContext game, bool mine) {
        foreach (GameEntity tank in game.GetGroup(GameMatcher.Tank).GetEntities()) {
            if ((tank.iD.ID == MyInfoData.ID) == mine && tank.hasGameObject) {
                tank.isInvincible = false;
                return tank;
            }
        }
        return null;
    }

    [Fact]
    public void AWKeyMovesThePlayersTankForward() {
        GameContext game = StartBattle();
        GameEntity mine = Tank(game, true);
        float z = mine.position.position.z;

        // W held for 10 frames; only the z gain and the yaw are checked.
        Host.GameHost.Command("keydown W", new StringWriter());
        Host.GameHost.Frames(10);
        Host.GameHost.Command("keyup W", new StringWriter());

        Assert.True(mine.position.position.z > z);
        Assert.Equal(0f, mine.rotation.rotation.eulerAngles.y, 1);
    }
}
