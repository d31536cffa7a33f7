/*
 * Gathers the game's analytics reports behind static methods, each passing a fixed category,
 * action and label to AnalyzeLogic.LogEvent, so event names live in one place. Numbers and flags
 * become labels by string concatenation, so an int 5 becomes "5" and a bool becomes "True" or
 * "False". Death and skill-choice reports read GlobalPersistanceData.CurrentGameMode and route to
 * a per-mode method whose category names the mode. Methods are grouped by screen: home, game over,
 * shop, in-game, revive and settlement.
 */
using UnityEngine;
using DG.Tweening;

///所有的GA日志统一一个文件管控，做好开关，方便测试期间上报关
public class GA_Ctrl
{
    #region Home
    public static void EditName()
    {
        //上报账户名称填写
        AnalyzeLogic.LogEvent("UIScene", "click", "EditName");
    }
    public static void clickendless()
    {
        //主界面点击无尽模式按钮
        AnalyzeLogic.LogEvent("UIScene", "click", "endless");
    }
    public static void clickmidlevel()
    {
        //主界面点击中级模式按钮
        AnalyzeLogic.LogEvent("UIScene", "click", "midlevel");
    }
    public static void clickhighlevel()
    {
        //主界面点击高级模式按钮
        AnalyzeLogic.LogEvent("UIScene", "click", "highlevel");
    }
    public static void clickstore()
    {
        //主界面点击商店按钮
        AnalyzeLogic.LogEvent("UIScene", "click", "store");
    }
    public static void clickset()
    {
        //主界面点击设置按钮
        AnalyzeLogic.LogEvent("UIScene", "click", "set");
    }
    public static void clickgem()
    {
        //主界面点钻石图标打开购买钻石界面
        AnalyzeLogic.LogEvent("UIScene", "click", "gem");
    }
    public static void clickcoin()
    {
        //主界面点金币图标打开购买金币界面
        AnalyzeLogic.LogEvent("UIScene", "click", "coin");
    }
    /// <summary>
    /// The tank id goes into the action and the flag into the label, so id 3 with true logs
    /// ("tankbuy", "tank_3", "True").
    /// </summary>
    public static void unlocktank(int id, bool state)
    {
        //商店点击解锁坦克
        AnalyzeLogic.LogEvent("tankbuy", "tank_" + id, state + "");
    }
    public static void usetankstartgame(int id)
    {
        Debug.Log(id);
        //选择角色出击按钮
        AnalyzeLogic.LogEvent("UIScene", "use", "tank_" + id);
    }
    #endregion

    #region GameOver

    /// <summary>
    /// Game over reports share the TankScene category, each with its own action and label pair.
    /// </summary>
    public static void Settlementcontinue()
    {
        //Game over添加重来按钮
        AnalyzeLogic.LogEvent("TankScene", "click", "continue");
    }

    public static void SettlementWatchVideo()
    {
        //Game over添加看视频双倍金币按钮
        AnalyzeLogic.LogEvent("TankScene", "doublecoin", "watchvideo");
    }
    public static void Settlementvideorevive()
    {
        //Game over添加看视频复活按钮
        AnalyzeLogic.LogEvent("TankScene", "review", "watchvideo");
    }



    #endregion

    #region 商城
    /// <summary>
    /// Unlike most methods here, the product name itself is the action, so each product forms its
    /// own action under the goodsbuy category.
    /// </summary>
    public static void GoodsClick(string goodsName, bool state)
    {
        Debug.LogError(goodsName);
        Debug.Log("goodsbuyisok");
        AnalyzeLogic.LogEvent("goodsbuy", goodsName, state + "");
    }

    /// <summary>
    /// The label joins type and content with an underscore, e.g. type "coin" and content "50" give
    /// "coin_50"; a null part becomes an empty segment.
    /// </summary>
    public static void VideofreeCoin(string type, bool istrue, string content)
    {
        AnalyzeLogic.LogEvent("Shop", "click", type + "_" + content);
    }
    public static void StoreGold()
    {
        //升级界面点击向金币买资源
        AnalyzeLogic.LogEvent("UIScene", "click", "gold");
    }
    /// <summary>
    /// Sends the same triple as clickgem, so the two cannot be told apart in the recorded events.
    /// </summary>
    public static void StoreGem()
    {
        //升级界面点击向钻石买资源
        AnalyzeLogic.LogEvent("UIScene", "click", "gem");
    }
    #endregion

    #region 游戏内
    public static void FromStartToEnterHome()
    {
    }

    public static void JoinHomeScreentime()
    {
    }
    public static void Joinendlesstime()
    {
    }

    /// <summary>
    /// The switch has no default, so a mode other than Endless, MidLevel or HighLevel logs nothing;
    /// in MidLevel, (120, 5) logs ("MidLevelTime", "120", "5").
    /// </summary>
    public static void MyTankDied(int timelevel, int diedlevel)
    {
        switch (GlobalPersistanceData.CurrentGameMode)
        {
            case GlobalPersistanceData.GameMode.Endless:
                EndlessLevelTime(timelevel, diedlevel);
                break;
            case GlobalPersistanceData.GameMode.MidLevel:
                MidLevelTime(timelevel, diedlevel);
                break;
            case GlobalPersistanceData.GameMode.HighLevel:
                HighLevelTime(timelevel, diedlevel);
                break;
        }
    }
    public static void EndlessLevelTime(int timelevel, int diedlevel)
    {
        //玩家死亡时刻
        AnalyzeLogic.LogEvent("EndlessLevelTime", timelevel + "", diedlevel + "");

    }
    public static void MidLevelTime(int timelevel, int diedlevel)
    {
        //玩家死亡时刻
        AnalyzeLogic.LogEvent("MidLevelTime", timelevel + "", diedlevel + "");
    }
    public static void HighLevelTime(int timelevel, int diedlevel)
    {
        //玩家死亡时刻
        AnalyzeLogic.LogEvent("HighLevelTime", timelevel + "", diedlevel + "");

    }
    /// <summary>
    /// Dispatches like MyTankDied; the level becomes the action and the skill name the label, and
    /// an unmatched mode logs nothing.
    /// </summary>
    public static void Gameskillchoose(int level, string skillName)
    {
        switch (GlobalPersistanceData.CurrentGameMode)
        {
            case GlobalPersistanceData.GameMode.Endless:
                EndlessSkillchoose(level, skillName);
                break;
            case GlobalPersistanceData.GameMode.MidLevel:
                MidSkillchoose(level, skillName);
                break;
            case GlobalPersistanceData.GameMode.HighLevel:
                HighLevelSkillchoose(level, skillName);
                break;
        }
    }
    public static void EndlessSkillchoose(int level, string skillName)
    {
        //Skillchoose上报
        AnalyzeLogic.LogEvent("EndlessSkillchoose", level + "", skillName + "");
    }
    public static void MidSkillchoose(int level, string skillName)
    {
        //Skillchoose上报
        AnalyzeLogic.LogEvent("MidSkillchoose", level + "", skillName + "");
    }
    public static void HighLevelSkillchoose(int level, string skillName)
    {
        //Skillchoose上报
        AnalyzeLogic.LogEvent("HighLevelSkillchoose", level + "", skillName + "");

    }

    public static void GameRank(int rank)
    {

    }
    #endregion

    #region Revive
    /// <summary>
    /// The label is "True" or "False" from the bool; the same action name is also used by
    /// SettlementScreeneviveloaded under another category.
    /// </summary>
    public static void ScreenReviveloaded(bool state)
    {
        AnalyzeLogic.LogEvent("ReviveScreen", "reviveloaded", state + "");
    }

    public static void ScreenContinueclick()
    {
        //复活界面点击继续上报
        AnalyzeLogic.LogEvent("ReviveScreen", "click", "continuec");
    }
    public static void ScreenReviveClick()
    {
        //复活界面点击看视频复活上报
        AnalyzeLogic.LogEvent("ReviveScreen", "click", "Revivevideowatch");
    }
    #endregion

    #region 结算界面
    public static void SettlementScreeneviveloaded(bool state)
    {
        AnalyzeLogic.LogEvent("SettlementScreen", "reviveloaded", state + "");
        Debug.LogError("进入了结算页面     视频加载成功 还是 失败");
    }
    public static void SettlementDoubleCoinClick()
    {

        AnalyzeLogic.LogEvent("SettlementScreen", "click", "Settlement2coinsvideowatch");
        Debug.LogError("结算页面点了双倍金币按钮");
    }
    public static void SettlementRestartClick()
    {

        AnalyzeLogic.LogEvent("SettlementScreen", "click", "restart");
    }
    /// <summary>
    /// Logs three separate events rather than one, with the flag only choosing the category; true,
    /// 300, 7, 2 gives Evaluationpage_yes with GamingTime "300", KillNumber "7" and Rank "2".
    /// </summary>
    public static void Evaluationpage(bool yesOrNo, int gamingTime, int killNumber, int rank)
    {
        if (yesOrNo)
        {
            AnalyzeLogic.LogEvent("Evaluationpage_yes", "GamingTime", gamingTime + "");
            AnalyzeLogic.LogEvent("Evaluationpage_yes", "KillNumber", killNumber + "");
            AnalyzeLogic.LogEvent("Evaluationpage_yes", "Rank", rank + "");
        }
        else
        {
            AnalyzeLogic.LogEvent("Evaluationpage_no", "GamingTime", gamingTime + "");
            AnalyzeLogic.LogEvent("Evaluationpage_no", "KillNumber", killNumber + "");
            AnalyzeLogic.LogEvent("Evaluationpage_no", "Rank", rank + "");
        }
    }
    /// <summary>
    /// Settlement ad and reward reports share category SettlementScreen, with the request or reward
    /// kind as action and the success flag as label.
    /// </summary>
    public static void interAdsShow(bool state)
    {
        //游戏结算界面插屏请求上报
        AnalyzeLogic.LogEvent("SettlementScreen", "interAdsRequest", state + "");
    }
    public static void nativeAdsShow(bool state)
    {
        //游戏结算界面原生请求上报
        AnalyzeLogic.LogEvent("SettlementScreen", "nativeAdsRequest", state + "");
    }
    public static void SignAward(bool state)
    {
        //游戏结算界面签到是否领取免费选择坦克
        AnalyzeLogic.LogEvent("SettlementScreen", "SignAward", state + "");
    }
    public static void BuyGift(bool state)
    {
        //游戏结算界面圣诞礼物领取上报
        AnalyzeLogic.LogEvent("SettlementScreen", "BuyGift", state + "");
    }
    public static void ShareCount(bool state)
    {
        //游戏结算界面分享领取金币上报
        AnalyzeLogic.LogEvent("SettlementScreen", "sharegameovercount", state + "");
    }
    public static void ShareCountGetTank(bool state)
    {
        //游戏结算界面分享领取坦克上报
        AnalyzeLogic.LogEvent("SettlementScreen", "sharegettank", state + "");
    }
    #endregion
    /// <summary>
    /// The demo id becomes the action under Demovideowatch, with the fixed label "watchvideo".
    /// </summary>
    public static void useFree(int id, bool isture)
    {
        AnalyzeLogic.LogEvent("Demovideowatch", id + "", "watchvideo");
    }

    /// <summary>
    /// Shares the tankbuy category with unlocktank but uses the bare id as action, so a video
    /// unlock logs "7" where unlocktank logs "tank_7".
    /// </summary>
    public static void freeVideoForTank(int id)
    {
        AnalyzeLogic.LogEvent("tankbuy", id + "", "watchvideo");
    }


}
