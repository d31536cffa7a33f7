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
    public void LoadsTheAsset()
    {
        Assert.NotNull(MyInfoData.gameData);
        Assert.Equal(31, MyInfoData.gameData._LogicData.Length);
        Assert.NotEmpty(MyInfoData.gameData._Tank7UpgradeConfig);
    }

    [Fact]
    public void BattleStartLookups()
    {
        // TankInitCtrl.Config: the mode's AI table from the player's level, then each profile's rows.
        AIInitConfigure init = MyInfoData.getAIInitConfigure(GlobalPersistanceData.GameMode.Endless.ToString(), 6);
        Assert.Equal("mid", init.aiConfig);
        AIConfigure aiConfig = MyInfoData.getAIConfigure(init.aiConfig);
        Assert.Equal("3", aiConfig.AI_2);
        Assert.Equal("tank1", MyInfoData.getAIInfoConfigure("AI_1").tankPrefab);
        Assert.Equal("1", MyInfoData.getLockCDConfigure(0).lockCD);
        Assert.Equal("1.5", MyInfoData.getReLoadConfigure(0).time);
        Assert.Equal("3", MyInfoData.getInvincibleConfigure().time);
        Assert.Equal("15", MyInfoData.getCameraConfigure().minValue);
        Assert.Equal("10", MyInfoData.getBattleDistance().Distance);
        Assert.NotNull(MyInfoData.getNameConfigure());
        Assert.Equal("50", MyInfoData.getLevelData(0).Exp);
        Assert.Equal("1003", MyInfoData.getTankSkinConfigure("1003").tankSkinID);
    }

    [Fact]
    public void MenuLookups()
    {
        Assert.Equal("5", MyInfoData.getFreePlayConfigure("1001").contentID);
        Assert.Equal("Text 255", MyInfoData.getTextConfigure("255").English);
        Assert.Equal("Text 91", MyInfoData.getTextConfigure(91).English);
        Assert.Equal("50", MyInfoData.getTankUpgradeConfig(1003)[0].consumeCoin);
        Assert.Equal("100", MyInfoData.getSkillLevelUpCostConfig("JiaSu2").CoinCost);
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
