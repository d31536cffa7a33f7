using System.IO;
using UnityEngine;
using Xunit;

// The start: scene 0 built from the host's own scene table, its scripts run as the player runs them.
[Collection("Saves")]
public class StartTests {

    [Fact]
    public void SceneZeroStartsAndTheMainMenuShowsThePlayersLevelAndTank() {
        Host.GameHost.Start(Path.Combine(Path.GetTempPath(), "start-tests-" + System.Guid.NewGuid().ToString("N")));
        Host.GameHost.Frames(60);

        StringWriter screen = new StringWriter();
        Host.GameHost.Command("show", screen);

        // MainMenuUICtrl.Start binds the player's level and the selected tank to the menu's texts.
        Assert.Contains("Canvas/MainMenu/levelTxt: 1", screen.ToString());
        Assert.Contains("Canvas/MainMenu/TankID: " + GlobalPersistanceData.MyCurrentTankID.Value, screen.ToString());
        Assert.NotNull(Object.FindObjectOfType<Init>());
    }
}
