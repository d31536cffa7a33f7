/*
 * Runs the achievement and task menu. On Start it builds a fixed set of achievement rows, each
 * matched by its GameObject name, from the tier tables in MyInfoData and from the player's
 * progress and per-tier claim states in MyAchievementData. For every row, Init works out the stars
 * earned, the first tier not yet claimed, the progress bar, the claim button and the reward
 * preview, then refreshes the red dot. Clicking an enabled claim button grants that tier's reward,
 * marks the tier received, plays a flying-icon animation and runs Init again, so the row moves on
 * to its next tier. Show and Hide are static and go through the instance set in Start, so Start
 * has to run before they are called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A single scene instance drives both tabs: the achievement list in achieveCg and the TaskPanel.
/// The two toggles switch between them while the outer group cg stays open.
/// </summary>
public class AchievementCtrl : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, not Awake. A static Show or Hide call made before this object's Start has
    /// run finds the field still null.
    /// </summary>
    public static AchievementCtrl instance;

    /// <summary>
    /// Init matches rows to achievement kinds by GameObject name. ButtonOnclick picks the row the
    /// reward animation starts from by fixed index: 0 shells fired, 1 kill total, 2 coin total, 3
    /// games, 4 best kills, 5 login, 6 skins. The list order set in the inspector has to follow
    /// those indices.
    /// </summary>
    public List<AchievementItemCtrl> AchievementItems;
    /// <summary>
    /// Outer panel group. Show fades its alpha to 1 and Hide returns it to 0 once the hide tween
    /// ends. interactable and blocksRaycasts are switched along with it, so a hidden panel takes no
    /// clicks.
    /// </summary>
    public CanvasGroup cg;//main
    /// <summary>
    /// Group for the achievement tab alone. AchieveShow and AchieveHide change it without touching
    /// the outer panel, so the task tab can be shown inside the same open panel.
    /// </summary>
    public CanvasGroup achieveCg;
    #region 菜单组件
    /// <summary>
    /// Achievement list scroller. AchieveShow looks up its Viewport/Content child by path and
    /// scrolls it back to the top.
    /// </summary>
    public ScrollRect scrollRect;
    /// <summary>
    /// The other tab's panel. It is shown when the task toggle turns on, hidden when the
    /// achievement toggle does, and asked to save its reward state on Hide.
    /// </summary>
    public TaskPanel taskPanel;
    /// <summary>
    /// Each toggle is made non-interactable while its own tab is active, so only the inactive tab
    /// can be clicked.
    /// </summary>
    public Toggle achieveToggle;
    public Toggle taskToggle;
    /// <summary>
    /// Swapped between two sprites loaded from Resources to mark whether the achievement tab is
    /// selected.
    /// </summary>
    public Image toggleImg;
    #endregion

    #region 成就未完成图片几种类型图
    /// <summary>
    /// Row icons, one per achievement kind. The matching Init branch assigns each one to its row's
    /// Imagetype image.
    /// </summary>
    public Sprite Sprite_ShootCount;
    public Sprite Sprite_UsedSkinCount;
    public Sprite Sprite_KillCount;
    public Sprite Sprite_KillBestCount;
    public Sprite Sprite_GameCount;
    public Sprite Sprite_RecieveCoinCount;
    public Sprite Sprite_AccLoginCount;
    #endregion

    #region 星星图片
    /// <summary>
    /// Earned and unearned star sprites. Init gives the first achievementLevel stars of a row
    /// Start_Heigh and later slots Start_Low.
    /// </summary>
    public Sprite Start_Heigh;
    public Sprite Start_Low;
    #endregion

    #region 领取钻石金币按钮
    /// <summary>
    /// Currency icons. They are used for the reward preview of coin and gem tiers, and
    /// RecieveAwardAnim reuses them for the icon that flies to the counter.
    /// </summary>
    public Sprite DiamondSprit;
    public Sprite CoinSprit;
    /// <summary>
    /// Claim button backgrounds. ButtonCanClick is used only for a tier whose status is Finished;
    /// every other status gets ButtonCannotClick.
    /// </summary>
    public Sprite ButtonCanClick;
    public Sprite ButtonCannotClick;
    #endregion

    #region 坦克图标
    /// <summary>
    /// Filled in Start with one icon per entry of the tank skin configuration, in configuration
    /// order.
    /// </summary>
    private List<Sprite> TankIcon;
    #endregion

    #region 领取成就动画需要的对象
    //列表区域CONTENT的位置
    public RectTransform Content;
    //整体区域Rect
    public RectTransform rect;
    //飞的预设体
    public RectTransform Prefab;
    //金币位置
    public RectTransform CoinPos;
    //钻石位置
    public RectTransform GemPos;
    
    #endregion

    /// <summary>
    /// Maps an achievement key to a text configuration ID, which getContentTxt resolves in the
    /// current language. AddDic fills it once. Dictionary.Add throws on a duplicate key, so a
    /// second AddDic call on the same instance would fail.
    /// </summary>
    public Dictionary<string, int> TextDic=new Dictionary<string, int>();

    #region 领取获取按钮
    /// <summary>
    /// Red dot. ShowPointUI enables it whenever any achievement tier is claimable or the task
    /// manager still lists unclaimed task entries.
    /// </summary>
    public Image pointImage;
    /// <summary>
    /// The close, open and leaderboard buttons are bound in AddEvent and unbound in RemoveAllEvent.
    /// </summary>
    public Button closeBtn;
    public Button openBtn;
    public Button GCBtn;
    /// <summary>
    /// Label text set once in Start from the achievement name configuration, in the language active
    /// at that moment.
    /// </summary>
    public Text btnName;
    #endregion

    #region
    /// <summary>
    /// Result of the last ShowPointUI scan. It is reset to false at the start of every scan, so the
    /// value never carries over from an earlier call.
    /// </summary>
    bool showPoint=false;
    #endregion

    /// <summary>
    /// Order matters here. TextDic must be filled before Init reads descriptions, and the panel
    /// must be transparent and scrolled to the top before the rows are built.
    /// </summary>
    void Start()
    {
        instance = this;
        AddDic();
        //初始化物体图片
        TankIcon = new List<Sprite>();
        // Loads one icon per configured tank skin ID. The list keeps configuration order, so
        // position i matches skin entry i.
        foreach (var item in MyInfoData.gameData._TankSkinConfigure)
        {
            TankIcon.Add(SimpleLoader.LoadTankIcon(item.tankSkinID));
        }

        // contentID is stored as text and passed through int.Parse, which throws if the
        // configuration holds a value that is not a whole number.
        btnName.text = getContentTxt(int.Parse(MyInfoData.getAchievementNameConfigure().contentID));
        // The panel starts fully transparent and stays that way until Show fades it in.
        cg.alpha = 0;
        Content.anchoredPosition = Vector2.zero;
        // Builds every row once up front. Later rebuilds happen only after a claim, in
        // ButtonOnclick.
        Init();
        AddEvent();
        #region 切换选项卡
        // Only the turn-on event does anything. The false event raised when this toggle is
        // switched off is ignored, so each tab switch runs exactly one branch.
        achieveToggle.onValueChanged.AddListener((bool bl) =>
        {
            if (bl)
            {
                AchieveShow();
                // Locking the active toggle stops a second click on it from re-running the tab
                // switch.
                achieveToggle.interactable = false;
                taskToggle.interactable = true;
                taskPanel.Hide();

            }
        });
        // Switching to tasks hides only the achievement group with AchieveHide, not the outer
        // panel. The task panel is then shown and an analytics event is logged.
        taskToggle.onValueChanged.AddListener((bool bl) =>
        {
            if (bl)
            {
                achieveToggle.interactable = true;
                taskToggle.interactable = false;
                AchieveHide();
                taskPanel.Show();
                Singleton<GameAnalysticCtrl>.Instance.GA_Task();
            }
        });
        #endregion

        // ShowPointUI reruns whenever the task event fires, so the red dot also tracks task
        // rewards. OnDestroy removes this listener.
        GameEvent.onTaskUnGetEvent.AddListener(ShowPointUI);
    }

    /// <summary>
    /// Keys are achievement names and values are text configuration IDs 91 to 97. The coin-total
    /// and login entries use keys that differ from those rows' GameObject names, so Init passes
    /// those two keys in directly instead of using the row name.
    /// </summary>
    private void AddDic()
    {
        TextDic.Add("一共发射炮弹", 91);
        TextDic.Add("使用不同的皮肤游戏", 92);
        TextDic.Add("击杀坦克总数", 93);
        TextDic.Add("单局杀人数", 94);
        TextDic.Add("游戏局数", 95);
        TextDic.Add("积累金币",96);
        TextDic.Add("连续登录",97);
    }

    /// <summary>
    /// Picks the column of the text configuration row that matches the current language. If the
    /// language is none of those tested below, the result stays string.Empty. The language is read
    /// again for each comparison and the row is fetched inside the chosen branch, so the result
    /// reflects their state at call time.
    /// </summary>
    string getContentTxt(int contentID)
    {
        string content = string.Empty;
        // The branches compare the stored language one value at a time, and the first match wins.
        // A new language needs both a branch here and a column in the text configuration.
        if (GlobalPersistanceData.GetCurrentLanguage() == Language.CNSimple)//简体中文
        {
            content = MyInfoData.getTextConfigure(contentID).CNSimple;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.CNTrad)//繁体中文
        {
            content = MyInfoData.getTextConfigure(contentID).CNTrad;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.English)//英语
        {
            content = MyInfoData.getTextConfigure(contentID).English;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Japanese)//日语
        {
            content = MyInfoData.getTextConfigure(contentID).Japanese;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.German)//德语
        {
            content = MyInfoData.getTextConfigure(contentID).German;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Swedish)//瑞典
        {
            content = MyInfoData.getTextConfigure(contentID).Swedish;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Danish)//丹麦
        {
            content = MyInfoData.getTextConfigure(contentID).Danish;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Thai)//泰语
        {
            content = MyInfoData.getTextConfigure(contentID).Thai;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Korean)//韩语
        {
            content = MyInfoData.getTextConfigure(contentID).Korean;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Arabic)//阿拉伯文
        {
            content = MyInfoData.getTextConfigure(contentID).Arabic;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Portuguese)//葡萄牙语
        {
            content = MyInfoData.getTextConfigure(contentID).Portuguese;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.French)//法语
        {
            content = MyInfoData.getTextConfigure(contentID).French;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Russian)//俄罗斯语
        {
            content = MyInfoData.getTextConfigure(contentID).Russian;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Vietnames)//越南
        {
            content = MyInfoData.getTextConfigure(contentID).Vietnamese;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Turkish)//土耳其语
        {
            content = MyInfoData.getTextConfigure(contentID).Turkish;
        }
        // Returns string.Empty when no branch matched, which leaves the target Text blank.
        return content;
    }

    /// <summary>
    /// Static entry point used by OpenClick. The panel always opens on the task tab, whichever tab
    /// was active when it was last closed.
    /// </summary>
    public static void Show()
    {
        // Toggle raises onValueChanged only on a real change. Forcing false and then true makes
        // the task listener run even when the toggle was already on, which re-shows the task panel
        // and relocks the toggles.
        instance.taskToggle.isOn = false;
        instance.taskToggle.isOn = true;
        MonoSingleton<UITweenTool>.Instance.UIShow(instance.transform);
        // The scroll content goes back to the top each time the panel opens.
        instance.Content.anchoredPosition = Vector2.zero;
        // Fades alpha to 1 over half a second. Hide kills this tween, so a quick close does not
        // let the fade finish afterward and bring the panel back.
        instance.cg.DOFade(1, 0.5f);
        // Input is enabled at once, before the fade ends, so buttons respond while the panel is
        // still fading in.
        instance.cg.interactable = true;
        instance.cg.blocksRaycasts = true;
        AndroidBack.instance.PushBackStack(instance.cg);
    }

    /// <summary>
    /// Makes the achievement tab visible and clickable and scrolls its list back to the top.
    /// </summary>
    public void AchieveShow()
    {
        instance.achieveCg.alpha = 1;
        instance.achieveCg.interactable = true;
        instance.achieveCg.blocksRaycasts = true;
        // The ScrollRect is disabled while the content position is reset and enabled again right
        // after. The reset is therefore applied while the scroller is not running.
        instance.scrollRect.enabled = false;
        // The content is found by path under the ScrollRect. Renaming Viewport or Content makes
        // Find return null, and GetComponent on that null then throws.
        scrollRect.transform.Find("Viewport/Content").GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        instance.scrollRect.enabled = true;
        // Resources.Load reads the sprite from a Resources folder path on every call. If no asset
        // exists at that path it returns null.
        toggleImg.sprite = Resources.Load<Sprite>("UI/shopping/当前选项");
    }

    /// <summary>
    /// Hides the achievement tab through alpha and input flags only. The rows stay built and
    /// active, so switching back needs no rebuild.
    /// </summary>
    public void AchieveHide()
    {
        instance.achieveCg.alpha = 0;
        instance.achieveCg.interactable = false;
        instance.achieveCg.blocksRaycasts = false;
        toggleImg.sprite = Resources.Load<Sprite>("UI/shopping/未选项");
    }

    /// <summary>
    /// Static close path used by CloseClick.
    /// </summary>
    public static void Hide()
    {
        // Alpha is set to 0 only in the UIHide completion callback, so the hide tween plays on a
        // panel that is still visible.
        MonoSingleton<UITweenTool>.Instance.UIHide(instance.transform, delegate ()
        {
            instance.cg.alpha = 0;
        });
        // Stops a fade-in still running from Show, which would otherwise keep raising alpha after
        // the panel closes.
        instance.cg.DOKill();
        // Input is cut off at once, before the hide tween finishes.
        instance.cg.interactable = false;
        instance.cg.blocksRaycasts = false;
        // The task panel saves its reward state on every close, whichever tab was open.
        instance.taskPanel.SaveGetRewardState();
    }

    #region init item
    /// <summary>
    /// Rebuilds every row from current progress. It runs once in Start and again after each claim,
    /// so every step must work on a row that was already built.
    /// </summary>
    void Init()
    {
        //AchievementItemCtrl中包含：type-图片，DescriptText-描述
        for (int i = 0; i < AchievementItems.Count; i++)
        {
            // Rows are picked by GameObject name, and a row whose name matches no branch is left
            // untouched. This branch is driven by MyShootShellCount and the shells-fired tier
            // table.
            if (AchievementItems[i].name == "一共发射炮弹")
            {
                AchievementItems[i].Imagetype.sprite = Sprite_ShootCount;
                // The description is set only if the row name is a TextDic key. Otherwise the Text
                // keeps its previous value.
                if (TextDic.ContainsKey(AchievementItems[i].name))
                {
                    AchievementItems[i].DescriptText.text = getContentTxt(TextDic[AchievementItems[i].name]);
                }
                //获得成就星级
                int achievementLevel = 0;
                // Counts tiers reached, starting from the first and stopping at the first unmet
                // target, so targets are expected in rising order. Example: with targets 100, 500
                // and 1000 and 600 shells fired, tiers 0 and 1 pass, 1000 fails, and
                // achievementLevel is 2.
                for (int j = 0; j < MyInfoData.gameData._AchievementShootShellCountConfigure.Length; j++)
                {
                    // Target is stored as text. int.Parse throws on a value that is not a whole
                    // number, and that stops the whole Init.
                    if (MyAchievementData.Instance.MyShootShellCount.Value >= int.Parse(MyInfoData.gameData._AchievementShootShellCountConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementShootShellCountConfigure.Length; j++)
                {
                    // Shows one star per configured tier. StarsImages must have at least as many
                    // entries as the table has tiers, or this indexing throws.
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                // Hides the star slots beyond the tier count. With three tiers and five images,
                // slots 3 and 4 are hidden.
                for (int j = MyInfoData.gameData._AchievementShootShellCountConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    // The loop runs j from 1 and writes index j - 1, so slots 0 to
                    // achievementLevel - 1 get the earned sprite. With achievementLevel 0 it does
                    // nothing.
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    // Writes index j - 1 for j from achievementLevel + 1 up to Length - 1. With
                    // achievementLevel 2 and five images, that is slots 2 and 3.
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                // Finds the tier to display. It stops at the first Finished tier if one comes
                // before any DontFinish; otherwise it counts the leading tiers in other states,
                // such as Recieved. Reaching the last index also stops the count, so the result
                // never passes Count - 1. Examples: Recieved, Recieved, DontFinish gives 2;
                // Recieved, Finished gives 1; three Recieved give 2. The status list needs at
                // least one entry, because the lines below index it.
                for (int j = 0; j < MyAchievementData.Instance.MyShootShellCountButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyShootShellCountButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyShootShellCountButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyShootShellCountButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                // A DontFinish tier whose target is now met is promoted to Finished here. Progress
                // earned elsewhere therefore becomes claimable when the rows are built. The status
                // list is read again below, after this call.
                if (MyAchievementData.Instance.MyShootShellCount.Value >= int.Parse(MyInfoData.getAchievementShootShellCountConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyShootShellCountButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyShootShellCountButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                // Shows raw progress over the displayed tier's target, for example 30/50.
                AchievementItems[i].sliderText.text = MyAchievementData.Instance.MyShootShellCount.Value + "/" + int.Parse(MyInfoData.getAchievementShootShellCountConfigure(recieveStatuLevel).Target);
                // Dividing by a float gives a fraction, so 30 of 50 gives 0.6. Progress past the
                // target gives a value above 1, which Slider clamps to its maxValue.
                AchievementItems[i].slider.value =  MyAchievementData.Instance.MyShootShellCount.Value / float.Parse(MyInfoData.getAchievementShootShellCountConfigure(recieveStatuLevel).Target);
                // Only a Finished tier gets a live claim button.
                if (MyAchievementData.Instance.MyShootShellCountButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    // Old listeners are removed first. Init runs again after each claim, and
                    // without this the button would gain one extra handler per rebuild.
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    // The lambda captures recieveStatuLevel, which is declared fresh inside this
                    // branch on each row pass and not changed afterward. The click therefore
                    // claims the tier that was shown when the row was built.
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("一共发射炮弹", recieveStatuLevel));
                }
                else
                {
                    // Listeners are not cleared on this path; ButtonOnclick clears every row
                    // before it calls Init. A non-interactable button does not fire its onClick.
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                // GetAwardType returns string.Empty, not null, when the tier has no nonzero
                // reward. That matches none of the cases below, so the preview keeps whatever it
                // showed before.
                string awardType = GetAwardType("一共发射炮弹", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            // Coin and gem previews hide the tank icon and show the amount from
                            // the tier row. SetNativeSize then resizes the icon to the sprite's
                            // own pixel size.
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementShootShellCountConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementShootShellCountConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            // Tank previews hide the currency icon and amount, and load the icon
                            // for the tier's Award_TankID.
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementShootShellCountConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }
            else if (AchievementItems[i].name == "累积获得金币")
            {
                // Same steps as the shells-fired branch, driven by MyReciveCoinCount, the
                // coin-total table and the MyRecieveCoinCountButtonStatus list.
                AchievementItems[i].Imagetype.sprite = Sprite_RecieveCoinCount;
                // The row name is not a TextDic key, so the key is given directly with no
                // ContainsKey check. The indexer throws if that key is missing.
                AchievementItems[i].DescriptText.text=getContentTxt(TextDic["积累金币"]);
                //获得成就星级
                int achievementLevel = 0;
                for (int j = 0; j < MyInfoData.gameData._AchievementReciveCoinCountConfigure.Length; j++)
                {
                    // Example: with targets 1000, 5000 and 20000 and 7000 coins collected, the
                    // loop stops at 20000 and achievementLevel is 2.
                    if (MyAchievementData.Instance.MyReciveCoinCount.Value >= int.Parse(MyInfoData.gameData._AchievementReciveCoinCountConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementReciveCoinCountConfigure.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                for (int j = MyInfoData.gameData._AchievementReciveCoinCountConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                for (int j = 0; j < MyAchievementData.Instance.MyRecieveCoinCountButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyRecieveCoinCountButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyRecieveCoinCountButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyRecieveCoinCountButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                // Promotion to Finished compares coin progress with the target of the displayed
                // tier only, not with later tiers.
                if (MyAchievementData.Instance.MyReciveCoinCount.Value >= int.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyRecieveCoinCountButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyRecieveCoinCountButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                AchievementItems[i].sliderText.text = MyAchievementData.Instance.MyReciveCoinCount.Value + "/" + int.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(recieveStatuLevel).Target);
                AchievementItems[i].slider.value = MyAchievementData.Instance.MyReciveCoinCount.Value / float.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(recieveStatuLevel).Target);
                if (MyAchievementData.Instance.MyRecieveCoinCountButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    // The click passes the row's own name as the kind. ButtonOnclick and
                    // GetAwardType switch on that same string.
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("累积获得金币", recieveStatuLevel));
                }
                else
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                string awardType = GetAwardType("累积获得金币", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementReciveCoinCountConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementReciveCoinCountConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementReciveCoinCountConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }

            else if (AchievementItems[i].name == "击杀坦克总数")
            {
                // Kill-total branch, driven by MyKillCount and the kill-count table.
                AchievementItems[i].Imagetype.sprite = Sprite_KillCount;
                if (TextDic.ContainsKey(AchievementItems[i].name))
                {
                    AchievementItems[i].DescriptText.text = getContentTxt(TextDic[AchievementItems[i].name]);
                }
                //获得成就星级
                int achievementLevel = 0;
                for (int j = 0; j < MyInfoData.gameData._AchievementKillCountConfigure.Length; j++)
                {
                    // With targets 10, 50 and 100 and 0 kills, the first comparison fails and
                    // achievementLevel stays 0, so every visible star gets the unearned sprite.
                    if (MyAchievementData.Instance.MyKillCount.Value >= int.Parse(MyInfoData.gameData._AchievementKillCountConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementKillCountConfigure.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                for (int j = MyInfoData.gameData._AchievementKillCountConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                // Same tier search as in the first branch, run over MyKillCountButtonStatus.
                for (int j = 0; j < MyAchievementData.Instance.MyKillCountButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyKillCountButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyKillCountButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyKillCountButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                if (MyAchievementData.Instance.MyKillCount.Value >= int.Parse(MyInfoData.getAchievementKillCountConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyKillCountButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyKillCountButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                AchievementItems[i].sliderText.text = MyAchievementData.Instance.MyKillCount.Value + "/" + int.Parse(MyInfoData.getAchievementKillCountConfigure(recieveStatuLevel).Target);
                AchievementItems[i].slider.value = MyAchievementData.Instance.MyKillCount.Value / float.Parse(MyInfoData.getAchievementKillCountConfigure(recieveStatuLevel).Target);
                if (MyAchievementData.Instance.MyKillCountButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    // Binds the claim to the kill-total kind and the tier found above.
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("击杀坦克总数", recieveStatuLevel));
                }
                else
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                string awardType = GetAwardType("击杀坦克总数", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementKillCountConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementKillCountConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementKillCountConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }
            else if (AchievementItems[i].name == "游戏局数")
            {
                // Games-played branch, driven by MyGameCount and the game-count table.
                AchievementItems[i].Imagetype.sprite = Sprite_GameCount;
                if (TextDic.ContainsKey(AchievementItems[i].name))
                {
                    AchievementItems[i].DescriptText.text = getContentTxt(TextDic[AchievementItems[i].name]);
                }
                //获得成就星级
                int achievementLevel = 0;
                for (int j = 0; j < MyInfoData.gameData._AchievementGameCountConfigure.Length; j++)
                {
                    // Each tier passes only if every earlier tier passed, so one unmet target
                    // stops the count even when a later target is lower.
                    if (MyAchievementData.Instance.MyGameCount.Value >= int.Parse(MyInfoData.gameData._AchievementGameCountConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementGameCountConfigure.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                for (int j = MyInfoData.gameData._AchievementGameCountConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                for (int j = 0; j < MyAchievementData.Instance.MyGameCountButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyGameCountButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyGameCountButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyGameCountButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                // A tier already Recieved or Finished is not changed here; only DontFinish can be
                // promoted.
                if (MyAchievementData.Instance.MyGameCount.Value >= int.Parse(MyInfoData.getAchievementGameCountConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyGameCountButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyGameCountButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                AchievementItems[i].sliderText.text =MyAchievementData.Instance.MyGameCount.Value + "/" + int.Parse(MyInfoData.getAchievementGameCountConfigure(recieveStatuLevel).Target);
                // With 0 games played, the slider value is 0 for any nonzero target.
                AchievementItems[i].slider.value = MyAchievementData.Instance.MyGameCount.Value / float.Parse(MyInfoData.getAchievementGameCountConfigure(recieveStatuLevel).Target);
                if (MyAchievementData.Instance.MyGameCountButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("游戏局数", recieveStatuLevel));
                }
                else
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                string awardType = GetAwardType("游戏局数", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementGameCountConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementGameCountConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementGameCountConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }
            else if (AchievementItems[i].name == "单局杀人数")
            {
                // Best-kills branch. Progress is MyKillBestValue, compared with the kill-best
                // table under the same tier rules.
                AchievementItems[i].Imagetype.sprite = Sprite_KillBestCount;
                if (TextDic.ContainsKey(AchievementItems[i].name))
                {
                    AchievementItems[i].DescriptText.text = getContentTxt(TextDic[AchievementItems[i].name]);
                }
                //获得成就星级
                int achievementLevel = 0;
                for (int j = 0; j < MyInfoData.gameData._AchievementKillBestCountConfigure.Length; j++)
                {
                    // Example: with targets 3, 5 and 10 and a MyKillBestValue of 5, two tiers pass
                    // and achievementLevel is 2.
                    if (MyAchievementData.Instance.MyKillBestValue.Value >= int.Parse(MyInfoData.gameData._AchievementKillBestCountConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementKillBestCountConfigure.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                for (int j = MyInfoData.gameData._AchievementKillBestCountConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                for (int j = 0; j < MyAchievementData.Instance.MyKillBestCountButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyKillBestCountButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyKillBestCountButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyKillBestCountButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                // Promotion here uses MyKillBestValue against the displayed tier's target.
                if (MyAchievementData.Instance.MyKillBestValue.Value >= int.Parse(MyInfoData.getAchievementKillBestCountConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyKillBestCountButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyKillBestCountButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                AchievementItems[i].sliderText.text = MyAchievementData.Instance.MyKillBestValue.Value + "/" + int.Parse(MyInfoData.getAchievementKillBestCountConfigure(recieveStatuLevel).Target);
                AchievementItems[i].slider.value = MyAchievementData.Instance.MyKillBestValue.Value / float.Parse(MyInfoData.getAchievementKillBestCountConfigure(recieveStatuLevel).Target);
                if (MyAchievementData.Instance.MyKillBestCountButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    // Binds the claim to the best-kills kind.
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("单局杀人数", recieveStatuLevel));
                }
                else
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                string awardType = GetAwardType("单局杀人数", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementKillBestCountConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementKillBestCountConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementKillBestCountConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }
            else if (AchievementItems[i].name == "连续登陆")
            {
                // Login branch, driven by MyAccLoginDay and the login-day table.
                AchievementItems[i].Imagetype.sprite = Sprite_AccLoginCount;
                // The row name and its TextDic key differ, so the key is passed directly.
                AchievementItems[i].DescriptText.text = getContentTxt(TextDic["连续登录"]);
                //获得成就星级
                int achievementLevel = 0;
                for (int j = 0; j < MyInfoData.gameData._AchievementAccLoginDayConfigure.Length; j++)
                {
                    // Example: with targets 1, 3 and 7 and 4 login days, achievementLevel is 2.
                    if (MyAchievementData.Instance.MyAccLoginDay.Value >= int.Parse(MyInfoData.gameData._AchievementAccLoginDayConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementAccLoginDayConfigure.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                for (int j = MyInfoData.gameData._AchievementAccLoginDayConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                for (int j = 0; j < MyAchievementData.Instance.MyAccLoginDayButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyAccLoginDayButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyAccLoginDayButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyAccLoginDayButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                // Login progress promotes the displayed tier once MyAccLoginDay reaches its
                // target.
                if (MyAchievementData.Instance.MyAccLoginDay.Value >= int.Parse(MyInfoData.getAchievementAccLoginDayConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyAccLoginDayButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyAccLoginDayButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                AchievementItems[i].sliderText.text = MyAchievementData.Instance.MyAccLoginDay.Value + "/" + int.Parse(MyInfoData.getAchievementAccLoginDayConfigure(recieveStatuLevel).Target);
                AchievementItems[i].slider.value = MyAchievementData.Instance.MyAccLoginDay.Value / float.Parse(MyInfoData.getAchievementAccLoginDayConfigure(recieveStatuLevel).Target);
                if (MyAchievementData.Instance.MyAccLoginDayButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    // Binds the claim to the login kind.
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("连续登陆", recieveStatuLevel));
                }
                else
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                string awardType = GetAwardType("连续登陆", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementAccLoginDayConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementAccLoginDayConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementAccLoginDayConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }
            else if (AchievementItems[i].name == "使用不同的皮肤游戏")
            {
                // Skins branch. Progress is MyUseSkinCount, while the status list is
                // MyUsedSkinCountButtonStatus.
                AchievementItems[i].Imagetype.sprite = Sprite_UsedSkinCount;
                if (TextDic.ContainsKey(AchievementItems[i].name))
                {
                    AchievementItems[i].DescriptText.text = getContentTxt(TextDic[AchievementItems[i].name]);
                }
                //获得成就星级
                int achievementLevel = 0;
                for (int j = 0; j < MyInfoData.gameData._AchievementUsedSkinCountConfigure.Length; j++)
                {
                    // Example: with targets 2, 5 and 10 and 2 skins used, achievementLevel is 1.
                    if (MyAchievementData.Instance.MyUseSkinCount.Value >= int.Parse(MyInfoData.gameData._AchievementUsedSkinCountConfigure[j].Target))
                    {
                        achievementLevel++;
                    }
                    else
                    {
                        break;
                    }
                }
                //若配置表对应星级勾数量为 5 则第一个到第五个星星显示 否则表对应数量显示
                for (int j = 0; j < MyInfoData.gameData._AchievementUsedSkinCountConfigure.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(true);
                }
                for (int j = MyInfoData.gameData._AchievementUsedSkinCountConfigure.Length; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j].gameObject.SetActive(false);
                }
                for (int j = 1; j <= achievementLevel; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Heigh;
                }
                for (int j = achievementLevel + 1; j < AchievementItems[i].StarsImages.Length; j++)
                {
                    AchievementItems[i].StarsImages[j - 1].sprite = Start_Low;
                }

                //获得领取按钮图片
                int recieveStatuLevel = 0;
                for (int j = 0; j < MyAchievementData.Instance.MyUsedSkinCountButtonStatus.Count; j++)
                {
                    if (MyAchievementData.Instance.MyUsedSkinCountButtonStatus[j] == ReciveStatuType.Finished)
                    {
                        recieveStatuLevel = j;
                        break;
                    }
                    else if (MyAchievementData.Instance.MyUsedSkinCountButtonStatus[j] == ReciveStatuType.DontFinish || j == MyAchievementData.Instance.MyUsedSkinCountButtonStatus.Count - 1)
                    {
                        break;
                    }
                    else
                    {
                        recieveStatuLevel += 1;
                    }
                }
                // Promotion here compares MyUseSkinCount with the skins-table target.
                if (MyAchievementData.Instance.MyUseSkinCount.Value >= int.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(recieveStatuLevel).Target) && MyAchievementData.Instance.MyUsedSkinCountButtonStatus[recieveStatuLevel] == ReciveStatuType.DontFinish)
                {
                    MyAchievementData.SetMyUsedSkinCountButtonStatus(recieveStatuLevel, ReciveStatuType.Finished);
                }
                AchievementItems[i].sliderText.text = MyAchievementData.Instance.MyUseSkinCount.Value + "/" + int.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(recieveStatuLevel).Target);
                AchievementItems[i].slider.value = MyAchievementData.Instance.MyUseSkinCount.Value / float.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(recieveStatuLevel).Target);
                if (MyAchievementData.Instance.MyUsedSkinCountButtonStatus[recieveStatuLevel] == ReciveStatuType.Finished)
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCanClick;
                    AchievementItems[i].reciveButton.interactable = true;
                    AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
                    // Binds the claim to the skins kind.
                    AchievementItems[i].reciveButton.onClick.AddListener(() => ButtonOnclick("使用不同的皮肤游戏", recieveStatuLevel));
                }
                else
                {
                    AchievementItems[i].reciveButton.image.sprite = ButtonCannotClick;
                    AchievementItems[i].reciveButton.interactable = false;
                }
                string awardType = GetAwardType("使用不同的皮肤游戏", recieveStatuLevel);
                if (awardType != null)
                {
                    switch (awardType)
                    {
                        case "金币":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = CoinSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementUsedSkinCountConfigure(recieveStatuLevel).Award_Coin.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "宝石":
                            ShowTankIcon(AchievementItems[i], false);
                            AchievementItems[i].reciveImage.sprite = DiamondSprit;
                            AchievementItems[i].recieveText.text = MyInfoData.getAchievementUsedSkinCountConfigure(recieveStatuLevel).Award_Diamond.ToString();
                            AchievementItems[i].reciveImage.SetNativeSize();
                            break;
                        case "坦克":
                            ShowTankIcon(AchievementItems[i], true);
                            AchievementItems[i].tankIcon.sprite = GetTankIcon(MyInfoData.getAchievementUsedSkinCountConfigure(recieveStatuLevel).Award_TankID);
                            break;
                    }
                }
            }
        }
        // The red dot is refreshed after all rows are built, so it includes tiers promoted to
        // Finished above.
        ShowPointUI();
    }

    #endregion

    #region 小红点的显示
    /// <summary>
    /// Turns the red dot on when any tier of any of the seven achievement kinds is Finished,
    /// meaning claimable, or when TaskMgr holds unclaimed task entries. The result is also reported
    /// to the main menu.
    /// </summary>
    public void ShowPointUI()
    {
        showPoint = false;
        for (int i = 0; i < MyAchievementData.Instance.MyAccLoginDayButtonStatus.Count; i++)
        {
            // Each later loop starts with this check, so scanning stops after the first claimable
            // tier found in any list.
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyAccLoginDayButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }
        for (int i = 0; i < MyAchievementData.Instance.MyGameCountButtonStatus.Count; i++)
        {
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyGameCountButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }
        for (int i = 0; i < MyAchievementData.Instance.MyKillBestCountButtonStatus.Count; i++)
        {
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyKillBestCountButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }
        for (int i = 0; i < MyAchievementData.Instance.MyKillCountButtonStatus.Count; i++)
        {
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyKillCountButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }
        for (int i = 0; i < MyAchievementData.Instance.MyRecieveCoinCountButtonStatus.Count; i++)
        {
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyRecieveCoinCountButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }
        for (int i = 0; i < MyAchievementData.Instance.MyShootShellCountButtonStatus.Count; i++)
        {
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyShootShellCountButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }
        for (int i = 0; i < MyAchievementData.Instance.MyUsedSkinCountButtonStatus.Count; i++)
        {
            if (showPoint)
            {
                break;
            }
            if (MyAchievementData.Instance.MyUsedSkinCountButtonStatus[i] == ReciveStatuType.Finished)
            {
                showPoint = true;
                break;
            }
        }

        // Task rewards count too, so the dot can stay on after every achievement tier has been
        // claimed.
        if (Singleton<TaskMgr>.Instance.unGetStateLis.Count > 0)
        {
            showPoint = true;
        }

        if (showPoint)
        {
            pointImage.enabled = true;
        }
        else
        {
            pointImage.enabled = false;
        }
        // The main menu is found by a scene search on every call and receives the same flag under
        // key 1.
        FindObjectOfType<MainMenuUICtrl>().SetPointDic(1, showPoint);

    }
    #endregion

    #region 领取按钮事件
    /// <summary>
    /// Claims one tier. It marks the tier Recieved, adds its coin and gem amounts, passes a nonzero
    /// tank ID to RewardManager, plays the fly-to-counter animation for coin and gem tiers, then
    /// rebuilds all rows. The type must be one of the seven row names used in Init. Any other value
    /// skips the claim but still clears the listeners and rebuilds.
    /// </summary>
    void ButtonOnclick(string type, int level)
    {
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("r");
        // A button sound plays at the saved effects volume before any reward is applied.
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.button, GlobalPersistanceData.Instance.SFXVolume);
        switch (type)
        {
            case "一共发射炮弹":
                // The status becomes Recieved before the reward is granted, so the tier search in
                // Init moves past this tier when picking the one to show.
                MyAchievementData.SetMyShootShellCountButtonStatus(level, ReciveStatuType.Recieved);
                //领取奖励
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementShootShellCountConfigure(level).Award_Diamond));
                // The coin amount is added whatever the award type. With the gem amount added just
                // before, a tier whose columns are both nonzero grants both, and a column of 0
                // adds nothing.
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementShootShellCountConfigure(level).Award_Coin));
                // A nonzero tank ID hands the skin to RewardManager. The animation switch below
                // does nothing for tank tiers.
                if (int.Parse(MyInfoData.getAchievementShootShellCountConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementShootShellCountConfigure(level).Award_TankID));
                }
                // The award type decides which icon flies and which particle plays: index 0 with
                // coins, index 1 with gems.
                string name = GetAwardType("一共发射炮弹", level);
                if (name != null)
                {
                    switch (name)
                    {
                        case "金币":
                            // Flies from row 0's AwardPos to the coin counter, scaled to 0.55 of
                            // the prefab size.
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[0].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, AchievementItems[0].AwardPos, null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[0].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1,AchievementItems[0].AwardPos,null);
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
            // Coin-total claims animate from row index 2.
            case "累积获得金币":
                MyAchievementData.SetMyRecieveCoinCountButtonStatus(level, ReciveStatuType.Recieved);
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(level).Award_Diamond));
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(level).Award_Coin));
                if (int.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementReciveCoinCountConfigure(level).Award_TankID));
                }
                string name2 = GetAwardType("累积获得金币", level);
                if (name2 != null)
                {
                    switch (name2)
                    {
                        case "金币":
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[2].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, AchievementItems[2].AwardPos, null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[2].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1,AchievementItems[2].AwardPos,null );
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
            // Kill-total claims animate from row index 1.
            case "击杀坦克总数":
                MyAchievementData.SetMyKillCountButtonStatus(level, ReciveStatuType.Recieved);
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementKillCountConfigure(level).Award_Diamond));
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementKillCountConfigure(level).Award_Coin));
                if (int.Parse(MyInfoData.getAchievementKillCountConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementKillCountConfigure(level).Award_TankID));
                }
                string name3 = GetAwardType("击杀坦克总数", level);
                if (name3 != null)
                {
                    switch (name3)
                    {
                        case "金币":
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[1].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, AchievementItems[1].AwardPos, null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[1].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1,AchievementItems[1].AwardPos, null);
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
            // Games-played claims animate from row index 3.
            case "游戏局数":
                MyAchievementData.SetMyGameCountButtonStatus(level, ReciveStatuType.Recieved);
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementGameCountConfigure(level).Award_Diamond));
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementGameCountConfigure(level).Award_Coin));
                if (int.Parse(MyInfoData.getAchievementGameCountConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementGameCountConfigure(level).Award_TankID));
                }
                string name4 = GetAwardType("游戏局数", level);
                if (name4 != null)
                {
                    switch (name4)
                    {
                        case "金币":
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[3].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, AchievementItems[3].AwardPos, null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[3].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1, AchievementItems[3].AwardPos, null);
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
            // Best-kills claims animate from row index 4.
            case "单局杀人数":
                MyAchievementData.SetMyKillBestCountButtonStatus(level, ReciveStatuType.Recieved);
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementKillBestCountConfigure(level).Award_Diamond));
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementKillBestCountConfigure(level).Award_Coin));
                if (int.Parse(MyInfoData.getAchievementKillBestCountConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementKillBestCountConfigure(level).Award_TankID));
                }
                string name5 = GetAwardType("单局杀人数", level);
                if (name5 != null)
                {
                    switch (name5)
                    {
                        case "金币":
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[4].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0,AchievementItems[4].AwardPos,null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[4].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1, AchievementItems[4].AwardPos, null);
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
            // Login claims animate from row index 5.
            case "连续登陆":
                MyAchievementData.SetMyAccLoginDayButtonStatus(level, ReciveStatuType.Recieved);
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementAccLoginDayConfigure(level).Award_Diamond));
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementAccLoginDayConfigure(level).Award_Coin));
                if (int.Parse(MyInfoData.getAchievementAccLoginDayConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementAccLoginDayConfigure(level).Award_TankID));
                }
                string name6 = GetAwardType("连续登陆", level);
                if (name6 != null)
                {
                    switch (name6)
                    {
                        case "金币":
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[5].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, AchievementItems[5].AwardPos, null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[5].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1, AchievementItems[5].AwardPos, null);
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
            // Skins claims animate from row index 6.
            case "使用不同的皮肤游戏":
                MyAchievementData.SetMyUsedSkinCountButtonStatus(level, ReciveStatuType.Recieved);
                GlobalPersistanceData.AddGem(int.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(level).Award_Diamond));
                GlobalPersistanceData.AddCoin(int.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(level).Award_Coin));
                if (int.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(level).Award_TankID) != 0)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Achievement, RewardGood.tankSkin, int.Parse(MyInfoData.getAchievementUsedSkinCountConfigure(level).Award_TankID));
                }
                string name7 = GetAwardType("使用不同的皮肤游戏", level);
                if (name7 != null)
                {
                    switch (name7)
                    {
                        case "金币":
                            RecieveAwardAnim(AwardTypeEnum.Coin, AchievementItems[6].AwardPos, CoinPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, AchievementItems[6].AwardPos, null);
                            break;
                        case "宝石":
                            RecieveAwardAnim(AwardTypeEnum.Diamond, AchievementItems[6].AwardPos, GemPos, rect, 0.55f);
                            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(1,AchievementItems[6].AwardPos,null );
                            break;
                        case "坦克":
                            break;
                    }
                }
                break;
        }
        // Every row's listeners are cleared before Init, so each rebuilt Finished row ends up with
        // exactly one handler bound to its new tier.
        for (int i = 0; i < AchievementItems.Count; i++)
        {
            AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
        }
        // The rebuild moves the claimed row to its next tier and refreshes the red dot.
        Init();

    }

    /// <summary>
    /// Shows either the tank icon or the currency icon with its amount, never both at once.
    /// </summary>
    void ShowTankIcon(AchievementItemCtrl item, bool isShow)
    {
        item.tankIcon.enabled = isShow;
        item.reciveImage.enabled = !isShow;
        item.recieveText.enabled = !isShow;
    }

    /// <summary>
    /// Loads the icon by ID string straight through SimpleLoader, not from the TankIcon list.
    /// </summary>
    public Sprite GetTankIcon(string ID)
    {
        return SimpleLoader.LoadTankIcon(ID);
    }

    /// <summary>
    /// 领取奖励动画
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="startPos">从成就ui那种类型的图片开始</param>
    /// <param name="targetPos">目标位置-钻石/金币位置</param>
    /// <param name="parentRect">把parentRect作为生成目标的父物体</param>
    /// <param name="scale">生成预设体后要缩放到的比例</param>
    public void RecieveAwardAnim(AwardTypeEnum type, RectTransform startPos, RectTransform targetPos, RectTransform parentRect, float scale)
    {
        //实例化从ui飞出来的图片
        RectTransform go = Instantiate(Prefab);
        // SetParent keeps the world position by default. The position is then set explicitly from
        // startPos.
        go.SetParent(parentRect);
        // Only Coin and Diamond change the sprite. none and TankSkin keep the prefab's own image.
        switch (type)
        {
            case AwardTypeEnum.none:
                break;
            case AwardTypeEnum.Coin:
                go.GetComponent<Image>().sprite = CoinSprit;
                go.GetComponent<Image>().SetNativeSize();
                break;
            case AwardTypeEnum.Diamond:
                go.GetComponent<Image>().sprite = DiamondSprit;
                go.GetComponent<Image>().SetNativeSize();
                break;
            case AwardTypeEnum.TankSkin:
                break;
        }

        // World positions are used at both ends, so the start and target can sit under different
        // parents.
        go.transform.position = startPos.position;
        go.transform.localScale = Vector3.one * scale;
        // The icon travels to the target's world position over 1.5 seconds.
        var move = go.DOMove(targetPos.position, 1.5f);
        
        // A sound plays on arrival, with a different clip for coins and gems; other types play
        // nothing.
        move.OnComplete(() =>
        {
            if (type == AwardTypeEnum.Coin)
            {
                MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.coinsget, GlobalPersistanceData.Instance.SFXVolume);
            }
            else if (type == AwardTypeEnum.Diamond)
            {
                MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.getgems, GlobalPersistanceData.Instance.SFXVolume);
            }
        });

        // Removal runs as a coroutine on this MonoBehaviour. Deactivating this GameObject stops
        // the coroutine and leaves the icon in place.
        StartCoroutine(AwardDestroy( go)); ;
    }

    /// <summary>
    /// Waits 1.2 seconds, then fades the icon's CanvasGroup and destroys it once alpha is 0.1 or
    /// less. The prefab must carry a CanvasGroup, or GetComponent returns null and the alpha read
    /// throws.
    /// </summary>
    IEnumerator AwardDestroy( RectTransform go)
    {
        yield return new WaitForSeconds(1.2f);
       
        while (go.GetComponent<CanvasGroup>().alpha > 0.1f)
        {
            // A new half-second fade to 0 is started on every frame while alpha is above 0.1. The
            // loop ends on the first frame that reads 0.1 or less.
            go.GetComponent<CanvasGroup>().DOFade(0,0.5f);
            yield return null;
        }
        Destroy(go.gameObject);
    }
    #endregion

    #region 获得奖励类型
    /// <summary>
    /// Reads the tier row for the named kind and reports the first nonzero reward column, in the
    /// order coin, gem, tank. A tier with several nonzero columns is reported by the first one
    /// only. Values are compared as text against "0", so "00" counts as nonzero. An unknown name or
    /// an all-zero tier returns string.Empty. level must be a valid index into the table, or the
    /// array access throws.
    /// </summary>
    string GetAwardType(string name, int level)
    {
        switch (name)
        {
            case "一共发射炮弹":
                if (MyInfoData.gameData._AchievementShootShellCountConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementShootShellCountConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementShootShellCountConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
            case "累积获得金币":
                if (MyInfoData.gameData._AchievementReciveCoinCountConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementReciveCoinCountConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementReciveCoinCountConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
            case "击杀坦克总数":
                if (MyInfoData.gameData._AchievementKillCountConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementKillCountConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementKillCountConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
            case "游戏局数":
                if (MyInfoData.gameData._AchievementGameCountConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementGameCountConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementGameCountConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
            case "单局杀人数":
                if (MyInfoData.gameData._AchievementKillBestCountConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementKillBestCountConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementKillBestCountConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
            case "连续登陆":
                if (MyInfoData.gameData._AchievementAccLoginDayConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementAccLoginDayConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementAccLoginDayConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
            case "使用不同的皮肤游戏":
                if (MyInfoData.gameData._AchievementUsedSkinCountConfigure[level].Award_Coin != "0")
                {
                    return "金币";
                }
                else if (MyInfoData.gameData._AchievementUsedSkinCountConfigure[level].Award_Diamond != "0")
                {
                    return "宝石";
                }
                else if (MyInfoData.gameData._AchievementUsedSkinCountConfigure[level].Award_TankID != "0")
                {
                    return "坦克";
                }
                break;
        }
        // Reached for an unknown name or a tier with no nonzero column. Callers test only for
        // null, so this value falls through their switches untouched.
        return string.Empty;
    }
    #endregion

    #region 关闭事件
    /// <summary>
    /// Called once from Start. RemoveAllEvent undoes these three bindings using the same method
    /// references.
    /// </summary>
    void AddEvent()
    {
        closeBtn.onClick.AddListener(CloseClick);
        openBtn.onClick.AddListener(OpenClick);
        GCBtn.onClick.AddListener(GCBtnClick);
    }
    /// <summary>
    /// Logs an analytics event and then opens the panel through the static Show.
    /// </summary>
    void OpenClick()
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_Achievement();
        Show();
    }
    void CloseClick()
    {
        Hide();
    }
    /// <summary>
    /// Leaderboard button. It logs two analytics events, then opens the leaderboard through
    /// Leaderboard.instance.
    /// </summary>
    void GCBtnClick()
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_Rank();
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("vb");
        Leaderboard.instance.showLeaderboard();
    }

    /// <summary>
    /// Coroutine that checks Game Center authentication once per frame, starting one frame after it
    /// begins. Once authenticated, it shows the leaderboard and resets achievements. Until then it
    /// keeps looping with no exit.
    /// </summary>
    IEnumerator WaitForAuthenticate()
    {
        yield return null;

        while (true)
        {
            if (KTGameCenter.SharedCenter().IsGameCenterAuthenticated())
            {
                KTGameCenter.SharedCenter().ShowLeaderboard(null);
                KTGameCenter.SharedCenter().ResetAchievements();
                break;
            }
            else
            {
                yield return null;
            }
        }
    }
    #endregion

    #region 移除事件
    /// <summary>
    /// Clears every row's claim listeners and unbinds the three panel buttons. OnDestroy calls it.
    /// </summary>
    public void RemoveAllEvent()
    {
        for (int i = 0; i < AchievementItems.Count; i++)
        {
            AchievementItems[i].reciveButton.onClick.RemoveAllListeners();
        }
        closeBtn.onClick.RemoveListener(CloseClick);
        openBtn.onClick.RemoveListener(OpenClick);
        GCBtn.onClick.RemoveListener(GCBtnClick);
    }
    #endregion
    /// <summary>
    /// Also detaches the task event, so that event stops calling ShowPointUI once this object is
    /// gone.
    /// </summary>
    private void OnDestroy()
    {
        RemoveAllEvent();
        GameEvent.onTaskUnGetEvent.RemoveListener(ShowPointUI);
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }
}
