/// <summary>
/// Resources paths of the effects, sprites and panels that the code loads by constant.
/// </summary>
public static class PathManager
{
    // Effects
    public static string death = "Effect/death";
    /// <summary>
    /// Like death, these are paths inside a Resources folder, given without a file extension, as
    /// Resources.Load takes them.
    /// </summary>
    public static string invincible = "Effect/invincible";
    public static string fullBlood = "Effect/fullBlood";
    public static string upSkill = "Effect/upSkill";
    public static string stabbed = "Effect/stabbed";
    public static string arrow = "Effect/arrow";
    public static string easytouch = "Effect/easytouch";

    // UI
    public static string shadow = "UI/shadow";
    /// <summary>
    /// Unlike its neighbours, this path has no folder before the name, so it is looked up at the
    /// root of a Resources folder.
    /// </summary>
    public static string rewardPanelPre = "rewardPanel";
    public static string coinPath = "UI/coin";
    public static string gemPath = "UI/gem";
    /// <summary>
    /// These reuse the coin and gem names under UI/task. They are separate assets from UI/coin and
    /// UI/gem, so the pair is chosen by path.
    /// </summary>
    public static string coinPath1 = "UI/task/coin";
    public static string gemPath1 = "UI/task/gem";
    public static string coinBufferImg = "UI/coinBuffer";
    public static string gemBufferImg = "UI/gemBuffer";
    public static string expBufferImg = "UI/expBuffer";
    public static string blue = "UI/levelReward/blue";
    public static string purpleBk = "UI/levelReward/purpleBk";
    public static string lablebkYellow = "UI/levelReward/lablebkYellow";
    public static string lablebkGre = "UI/levelReward/lablebkGre";
}
