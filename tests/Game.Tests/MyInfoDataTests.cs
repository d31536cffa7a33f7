using Xunit;

// MyInfoData reads Resources/TankGameData.json through Resources.Load and answers the look-ups of
// the battle start (TankInitCtrl) and the main menu (MainMenuUICtrl).
public class MyInfoDataTests
{
    public MyInfoDataTests()
    {
        MyInfoData.Init();
    }

    [Fact]
    public void UnknownKeysGiveWhatTheCallersExpect()
    {
        // Null where the callers check for it.
        Assert.Null(MyInfoData.getTextConfigure("99999"));
        Assert.Null(MyInfoData.getLevelData(31));
        Assert.Null(MyInfoData.getSkillLevelUpCostConfig("JiaSu6"));
        // A row where they use it at once: the first row, or the last for a growing level.
        Assert.Equal("AI_1", MyInfoData.getAIInfoConfigure("AI_9").ID);
        Assert.Equal("1003", MyInfoData.getTankSkinConfigure("1006").tankSkinID);
        Assert.Equal("5", MyInfoData.getShieldConfigure(9).level);
        Assert.Equal("10", MyInfoData.getGameOverKillBonusConfigure(40).kill);
    }
}
