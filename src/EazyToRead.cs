/*
 * Holds public static text labels: Chinese descriptions of game steps, such as spawning tanks,
 * revival and level-up, plus the short "Day " and "kill" pieces.
 */
using UnityEngine;
public class EazyToRead
{
    public static string creatTank = "生成自己的tank";
    public static string cameraMove = "摄像机移动";
    public static string creatAiTank = "生成AItank";
    public static string creatProp = "生成道具";
    public static string gameoverShow = "玩家死亡出现结算界面";
    public static string creatScene = "生成场景地图";
    public static string randomScene = "随机场景地图";
    public static string updateAi = "Ai死了之后更新Ai";
    public static string shellhit = "tank受到炮弹伤害";
    public static string fullBlood = "满血后的特效";
    public static string upLveal = "升级";
    public static string revice = "复活";
    public static string limitTime = "限时模式记时";
    public static string propRevive = "道具模式死亡复活";
    /// <summary>
    /// Includes a trailing space, so a day number can follow directly.
    /// </summary>
    public static string day = "Day ";
    public static string kill = "kill";
}
