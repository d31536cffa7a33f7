/*
 * Runs the main menu: binds coins, gems, name, level and experience to their texts, pages tank
 * canvases by buttons or a horizontal swipe, and sets the buy, free-play and four mode buttons for
 * the tank being viewed. Awake stores the Instance that the static SelectTankIDView and
 * UnlockTankIDView act on. updateBtnState sets each mode button's look and stored ButtonType from
 * ownership, unlock flags, kill counts and a free-status number. The click listeners then act on
 * that stored type to unlock, start a free-play ad or load a game scene. A gem-ad button has its
 * own 60 s cooldown saved across loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ES2Types;
using JALLATIX.UI;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MainMenuUICtrl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the menu that woke last; the static methods below read it, so calling them
    /// before any menu has woken finds it null and throws.
    /// </summary>
    public static MainMenuUICtrl Instance;
    /// <summary>
    /// Cleared in Start and by the limit, mid and high play branches; only the Christmas play
    /// branch sets it true, just before asking for scene 4.
    /// </summary>
    public static bool isThirdModle; //是否是第三种模式

    public Text GemCountText;
    public Text CoinCountText;
    public Button LeftTankBTN;
    public Button RightTankBTN;
    public Transform turnTankImg;
    public static bool isShowUpgradePage;
    /// <summary>
    /// Index into TankCanvases of the page now visible; after every change Mathf.Repeat keeps it in
    /// the range 0 to TankCanvases.Length - 1.
    /// </summary>
    public int CurrentShowTankCanvasIndex;
    public CanvasGroup[] TankCanvases;
    public Text[] killTxts;
    public Button LimitModeBTN;
    public Button midModleBTN;
    public Button hightModleBTN;
    public Button christmasModleBTN;
    public Color unLock;
    public Color Lock;
    public Text midModleBtnText;
    public Text hightModldBtnText;
    public Text limitMedleBtnText;
    public Text christmasModleBtnText;
    public Text midKillNumText;
    public Text hightKillNumText;
    public Image midLockIconImg;
    public Image hightLockIconImg;
    public Sprite LockBackGroundImg;
    public Sprite UnLockBackGroundImg;
    public Sprite LimitLockBtnBackGroundImg;
    public Sprite LimitUnLockBtnBackGroundImg;
    public Sprite midLockBtnBackGroundImg;
    public Sprite midUnLockBtnBackGroundImg;
    public Sprite hightLockBtnBackGroundImg; //小汽车页面的按钮背景
    public Sprite hightUnLockBtnBackGroundImg; //小汽车页面的按钮背景
    public Sprite christmasModleTranUnLockBtImg;
    public Transform midLockTrans;
    public Transform hightLockTrans;
    public Transform christmasModleTrans;
    public Text TankID;
    public Image TankImage;
    public Button UnlockThisTankBTN;
    public Button UnlockWatchAdBTN;
    public Image UnlockThisTankCostTypeImage;
    public Text UnlockThisTankeCostValueText;
    public Button freePlayBtn; //免费领取按钮
    public Text freenPlayText;
    public Image lockIcon;
    public Image lockAnimation;
    public Sprite videoSprite;
    public Sprite lockSprite;
    /// <summary>
    /// Tank ID that the buy, free-play and mode listeners act on; it is set by SelectTankIDView,
    /// not by paging the canvases.
    /// </summary>
    public int SelectedTankIDView;
    /// <summary>
    /// Price of the viewed tank as last passed to SelectTankIDView. BuyThisTank charges exactly
    /// this, and Update reads costType to grey the buy button when no video ad is ready.
    /// </summary>
    public CostType costType;
    public int costValue;
    public RectTransform limitBtnT; //需要动态修改资源的按钮背景的trans
    public RectTransform midBtnT;
    public RectTransform hightBtnT;

    public RectTransform christmasModleBtnT;

    //临时存放下按钮的状态
    public Text limitText; //需要动态修改文本的按钮背景的trans
    public Text midText;
    public Text hightText;
    /// <summary>
    /// Button states written by updateBtnState and read by the click listeners. The Christmas
    /// listener reads hightType too, so that button and the high-level button share one state.
    /// </summary>
    ButtonType limitType;
    ButtonType midType;
    ButtonType hightType;
    /// <summary>
    /// Kill count needed before the mid-level mode can be unlocked: with 100, a count of 99 keeps
    /// the button disabled, and 100 makes it clickable with a shaking icon.
    /// </summary>
    private int midCount = 100;
    public Text nameTxt;
    /// <summary>
    /// Kill count needed for the high-level mode. It is private and never assigned in this class,
    /// so it stays 0 and any kill count meets it.
    /// </summary>
    private int hightCount;
    /// <summary>
    /// Mode whose button started the last free-play ad; FreeCallBackRotine switches on it to launch
    /// that same mode.
    /// </summary>
    private WhichButtonType whichBtnType;
    public InputField InputFieldUI;
    public Text levelTxt;
    public Image expFillImg;
    public GameObject list3;
    public GameObject list1;
    /// <summary>
    /// Per-id flags behind the red dot on menueBt; SetPointDic creates the dictionary on first use.
    /// </summary>
    private Dictionary<int, bool> pointDic;

    public Button menueBt;
    private static int menueBtSate;
    public Button upgradeOpenBt;
    public Button offlineOpenBt;
    public static bool isChristmasModle;
    public static bool isShowLockAni;
    public static bool isHaveShowLockAni;
    public Text lockTxt;

    /// <summary>
    /// ES2 key holding the time of the last rewarded gem ad; if the key is missing, CheckTimming
    /// treats the cooldown as over.
    /// </summary>
    private string mainGemLastWatchTime_Key = "mainGemLastWatchTime_Key";
    private Vector3 clickPos;
    private Vector3 upPos;
    public Button tapjoyBt;
    public Button watchAdBt;
    private static bool isHide;
    /// <summary>
    /// The shake coroutines set these true when they start, and the listeners clear them where they
    /// stop the shakes, so updateBtnState does not restart a shake that is already running.
    /// </summary>
    private bool midShakeRotine;
    private bool hightShakeRotine;
    public Sprite[] animatorSprite;
    private bool isTimming;
    private DateTime lastWatchTime;
    public Text timmingTxt;
    /// <summary>
    /// Cooldown in seconds between gem ads; Timming counts down from this value.
    /// </summary>
    private float adTimming = 60;
    /// <summary>
    /// Gems granted per gem ad, also written onto the watch-ad button.
    /// </summary>
    private int rewardCount = 25;
    /// <summary>
    /// One cached one-second wait, reused on each tick of Timming so no new object is made every
    /// second.
    /// </summary>
    private WaitForSeconds waitFor = new WaitForSeconds(1f);
    /// <summary>
    /// Seconds left in the gem-ad cooldown as last computed by Timming; zero or less ends the
    /// countdown.
    /// </summary>
    private float dis;

    /// <summary>
    /// Runs before Start, so Instance and the guidance flag are ready when Start reads them.
    /// Guidance is on only when no "isGuidance" key has been saved yet, and Start then hides list1
    /// and list3.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        UITweenTool.Instance.isMain = true;
        isChristmasModle = false;
        // Sets the Tapjoy button's look once, from its readiness at this moment; nothing in this
        // class calls ShowTapjoyBt again.
        ShowTapjoyBt(TapjoyMgr.Instance.isReady);
      
        // A press on turnTankImg records the pointer position, and the release compares against it
        // in OnPointerUp, which turns the image into a swipe area for paging tanks.
        TjTools.Instance.AddEventTrigger(turnTankImg, EventTriggerType.PointerDown,
            (delegate { clickPos = Input.mousePosition; }));
        TjTools.Instance.AddEventTrigger(turnTankImg, EventTriggerType.PointerUp, (data => { OnPointerUp(data); }));
        if (!ES2.Exists("isGuidance"))
        {
			GlobalPersistanceData.isGuidance = true;
		}
        else
        {
            GlobalPersistanceData.isGuidance = false;
        }
    }

    /// <summary>
    /// Switches tapjoyBt between ready (lit, glowing, clickable) and loading (the "load" child
    /// shown, dimmed, not clickable). It expects children named load, light, glow and show;
    /// Transform.Find returns null for a missing name, and the next call on it throws. Color.white
    /// * 0.78f scales alpha too, giving (0.78, 0.78, 0.78, 0.78), so the dimmed icon is also a
    /// little transparent.
    /// </summary>
    private void ShowTapjoyBt(bool bl)
    {
        if (tapjoyBt == null)
            return;
        Color colorL = Color.white * 0.78f;
        Color colorTemp;
        if (bl)
        {
            colorTemp = Color.white;
            tapjoyBt.transform.Find("load").gameObject.SetActive(false);
            tapjoyBt.transform.Find("light").gameObject.SetActive(true);
            tapjoyBt.transform.Find("glow").gameObject.SetActive(true);
            tapjoyBt.interactable = true;
        }
        else
        {
            tapjoyBt.interactable = false;
            colorTemp = colorL;
            tapjoyBt.transform.Find("load").gameObject.SetActive(true);
            tapjoyBt.transform.Find("light").gameObject.SetActive(false);
            tapjoyBt.transform.Find("glow").gameObject.SetActive(false);
        }
        tapjoyBt.transform.Find("show").GetComponent<Image>().color = colorTemp;
    }

    //定义播放声音
    void Start()
    {
        MonoSingleton<AudioController>.Instance.BGMPlay(AudioName.mainmenu);
        // Called once directly so the lock text and the Christmas lock are right before either
        // event fires.
        ShowlockTxt();
        GameEvent.onServerFinishEvt.AddListener(ShowlockTxt);
        GlobalPersistanceData.CurrentLanguageChangeEvent.AddListener(ShowlockTxt);

        // Whether the unlock animation has ever played; false when the key has not been saved.
        isHaveShowLockAni = Singleton<TjTools>.Instance.LoadES2<bool>("isHaveShowLockAni", false);
		// UniRx binds the reactive currency values to their texts, so each change to a value
		// updates its text.
		GlobalPersistanceData.Instance.MyCoin.SubscribeToText(CoinCountText);
        GlobalPersistanceData.Instance.MyGem.SubscribeToText(GemCountText);
        isThirdModle = false;
		// With a current tank ID of 0 the mode buttons are not set up here; they stay as the scene
		// built them until SelectTankIDView runs.
		if(GlobalPersistanceData.MyCurrentTankID.Value != 0)
		{
			updateBtnState(GlobalPersistanceData.GetTankCommodity(GlobalPersistanceData.MyCurrentTankID.Value).Owned.Value, GlobalPersistanceData.getTankFree(GlobalPersistanceData.MyCurrentTankID.Value).free.Value);
		}

        LeftTankBTN.onClick.AddListener((() =>
        {
            ShowLeftTank();
            Singleton<GameAnalysticCtrl>.Instance.GA_Turn();
        }));

        RightTankBTN.onClick.AddListener((() =>
        {
            ShowRightTank();
            Singleton<GameAnalysticCtrl>.Instance.GA_Turn();
        }));

        UnlockThisTankBTN.onClick.AddListener(BuyThisTank);
        LimitModeBTN.onClick.AddListener((() => { limitBtnListener(); }));

        midModleBTN.onClick.AddListener((() => { midBtnListener(); }));

        hightModleBTN.onClick.AddListener((() => { hightBtnListener(); }));

        christmasModleBTN.onClick.AddListener((() =>
        {
            Debug.LogError("level:" + AdMgr.lockLevel + "  " + PlayerInfoSystem.playerLevel.Value);
            // The click is ignored while the player level is below AdMgr.lockLevel; ShowlockTxt
            // also makes the button non-interactable in that case.
            if (PlayerInfoSystem.playerLevel.Value < AdMgr.lockLevel)
                return;
            christmasModleBtnListener();
        }));
        // The Unity null checks skip the write when the field is unassigned or its object has been
        // destroyed.
        PlayerInfoSystem.MyName.Subscribe(x =>
        {
            if (InputFieldUI)
            {
                InputFieldUI.text = x;
            }
        });
        PlayerInfoSystem.playerLevel.Subscribe(x =>
        {
            if (levelTxt)
            {
                levelTxt.text = x.ToString();
            }
        });
        var item = GlobalPersistanceData.MyCurrentTankID.Value.ToString();
        Debug.Log("tankid:" + item);
        // The canvas page comes from the first digit of the current tank ID: ID 3012 gives "3", so
        // index 2. Mathf.Repeat then wraps the result into range: ID 5001 with 3 canvases gives 4,
        // wrapped to 1, and ID 0 gives -1, wrapped to 2.
        CurrentShowTankCanvasIndex = int.Parse(item[0].ToString()) - 1;

        CurrentShowTankCanvasIndex = (int) Mathf.Repeat(CurrentShowTankCanvasIndex, TankCanvases.Length);
        // Only the chosen page is visible and takes input; the others are hidden at once, without
        // the tween that paging uses.
        for (var i = 0; i < TankCanvases.Length; i++)
        {
            if (i == CurrentShowTankCanvasIndex)
            {
                TankCanvases[i].alpha = 1;
                TankCanvases[i].blocksRaycasts = true;
                TankCanvases[i].interactable = true;
            }
            else
            {
                TankCanvases[i].alpha = 0;
                TankCanvases[i].blocksRaycasts = false;
                TankCanvases[i].interactable = false;
            }
        }

        // Setting InputField.text from code also raises onValueChanged, so a later MyName change
        // pushed into the field by the subscription above comes back here and is saved again.
        InputFieldUI.onValueChanged.AddListener((delegate(string value)
        {
            PlayerInfoSystem.SetMyName(value);
            GA_Ctrl.EditName();
        }));
        upgradeOpenBt.onClick.AddListener((delegate
        {
            TTUIPage.ShowPage<TankUpgradePage>(GlobalPersistanceData.MyCurrentTankID);
            Singleton<GameAnalysticCtrl>.Instance.GA_Upgrade();
        }));
        // Child 0 of each of these buttons is a red dot that follows the reactive flag.
        TankUpgradeManager.isShowPoint.Subscribe(x =>
        {
            if (upgradeOpenBt != null)
                upgradeOpenBt.transform.GetChild(0).gameObject.SetActive(x);
        });
        OfflineRewardMgr.isGetNewTank.Subscribe(x =>
        {
            if (offlineOpenBt != null)
                offlineOpenBt.transform.GetChild(0).gameObject.SetActive(x);
        });
        offlineOpenBt.onClick.AddListener((delegate
        {
            // The offline button loads build index 5 directly, without going through
            // LoadingScenesCtrl.
            SceneManager.LoadScene(5);
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("n");
            Singleton<GameAnalysticCtrl>.Instance.GA_Offline();
        }));
        PlayerInfoSystem.playerCurrentLevelExp.Subscribe(UpdateExpFill);
        if (Singleton<GameAnalysticCtrl>.Instance.isFirstOpenGame)
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_OpenGame();
        }

        Singleton<GameAnalysticCtrl>.Instance.AddOpenGameTimes();
        MonoSingleton<UnityStoreKitMgr>.Instance.GoToCommnet();
        MonoSingleton<SubscriptionCtrl>.Instance.OnOpenMainGame();
        // While guidance is on, the two side lists stay hidden.
        if (GlobalPersistanceData.isGuidance)
        {
            list3.SetActive(false);
            list1.SetActive(false);
        }
        else
        {
            list3.SetActive(true);
            list1.SetActive(true);
        }

        menueBt.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/add");
        menueBt.onClick.AddListener(OnMenueBtClick);
        ShowLockAni();
        // Adjusts for wide screens: 2340x1080 gives 2.17, which moves list1 50 right and 23.5 down
        // and list3 70 left, while 1920x1080 gives 1.78 and leaves both alone. The float cast
        // matters, because integer division would give 2 or 1.
        if ((float) Screen.width / Screen.height >= 1.9f)
        {
            list1.transform.localPosition = list1.transform.localPosition + Vector3.right * 50f + new Vector3(0f, -23.5f);
            list3.transform.localPosition -= Vector3.right * 70f;
        }

        // Sets up the gem-ad button and its cooldown last, after the other buttons are wired.
        SetUnLockWatchAdBt();
        Invoke("HideSplash", 1f);
    }


    private void HideSplash()
    {
    }

    /// <summary>
    /// Overload taking a Language: formats text 247 with the static AdMgr.lockLevel into lockTxt,
    /// and leaves the Christmas button's lock alone.
    /// </summary>
    private void ShowlockTxt(Language lg)
    {
        if (lockTxt != null)
            lockTxt.text = string.Format(getContentTxt("247"), AdMgr.lockLevel);
    }

    /// <summary>
    /// Fills lockTxt from text 172 with the lock level held in AdMgr's reactive property. It then
    /// locks the Christmas button while playerLevel is below the static AdMgr.lockLevel: level 4
    /// against lock level 5 shows the overlay and disables the button, and level 5 clears both.
    /// </summary>
    private void ShowlockTxt()
    {
        var lockLevel = AdMgr.Instance.LockLevelProperty.Value;
        if (lockTxt != null)
            lockTxt.text = string.Format(getContentTxt("172"), lockLevel);
        if (PlayerInfoSystem.playerLevel.Value < AdMgr.lockLevel)
        {
            christmasModleTrans.gameObject.SetActive(true);
            christmasModleBTN.interactable = false;
        }
        else
        {
            christmasModleTrans.gameObject.SetActive(false);
            christmasModleBTN.interactable = true;
        }
    }

    #region controll BackGround

    /// <summary>
    /// Turns a drag across turnTankImg into paging. Moves under 40 pixels sideways are ignored, so
    /// a press at x=100 released at 130 does nothing. A release at 200 (dragged right) shows the
    /// previous page, and one at 20 shows the next. Vertical movement is not checked.
    /// </summary>
    void OnPointerUp(BaseEventData data)
    {
        upPos = Input.mousePosition;

        if (Mathf.Abs(upPos.x - clickPos.x) < 40)
            return;
        if (upPos.x > clickPos.x)
        {
            ShowLeftTank();
        }
        else if (upPos.x < clickPos.x)
        {
            ShowRightTank();
        }
    }

    #region tank装备的升级信息

    /// <summary>
    /// Records one id's red-dot flag, then shows menueBt's dot if any stored flag is true. Sending
    /// an id again overwrites its flag, so {1:true, 2:false} followed by (1, false) hides the dot.
    /// menueBt must have a child at index 0.
    /// </summary>
    public void SetPointDic(int id, bool isPoint)
    {
        var isShowBtnPoint = false;
        if (pointDic == null)
        {
            pointDic = new Dictionary<int, bool>();
        }
        if (pointDic.ContainsKey(id))
        {
            pointDic[id] = isPoint;
        }
        else
        {
            pointDic.Add(id, isPoint);
        }

        foreach (var kv in pointDic)
        {
            if (kv.Value)
            {
                isShowBtnPoint = true;
                break;
            }
        }

        menueBt.transform.GetChild(0).gameObject.SetActive(isShowBtnPoint);
    }

    #endregion

    /// <summary>
    /// The fill is current-level exp over the exp needed for that level: 30 of 120 gives 0.25. The
    /// 1.0f forces float division, which as integer division would round down to 0.
    /// </summary>
    private void UpdateExpFill(int exp)
    {
        if (expFillImg)
        {
            expFillImg.fillAmount = exp * 1.0f / PlayerInfoSystem.playerCurrentFillExp;
        }
    }

    #endregion

    #region Some static mothod to operate the MainCtrl Instance..

    /// <summary>
    /// Static entry point for showing a tank. It stores the id and price on Instance, rebuilds the
    /// mode buttons from the given unlock state and the tank's free status, and loads the icon. It
    /// shows the buy widgets and the watch-ad button only while the tank is locked. IDs 5001 to
    /// 5999 fit the icon into 500x500, and all others into 450x450.
    /// </summary>
    public static void SelectTankIDView(int id, bool unlocked, CostType _costType, int _costValue)
    {
        Instance.SelectedTankIDView = id;
        Instance.updateBtnState(unlocked, GlobalPersistanceData.getTankFree(id).free.Value);
        Instance.costType = _costType;
        Instance.costValue = _costValue;
        Instance.TankImage.sprite = SimpleLoader.LoadTankIcon(Instance.SelectedTankIDView.ToString());
        if (Instance.SelectedTankIDView > 5000 && Instance.SelectedTankIDView < 6000)
        {
            TjTools.Instance.SetTextureFit(Instance.TankImage, new Vector2(500, 500));
        }
        else
        {
            TjTools.Instance.SetTextureFit(Instance.TankImage, new Vector2(450, 450));
        }

        Instance.TankID.text = id.ToString();
        Instance.UnlockThisTankBTN.enabled = !unlocked;
        Instance.UnlockThisTankBTN.GetComponent<Image>().enabled = !unlocked;
        Instance.UnlockThisTankCostTypeImage.enabled = !unlocked;
        Instance.UnlockThisTankeCostValueText.enabled = !unlocked;
        Instance.UnlockWatchAdBTN.gameObject.SetActive(!unlocked);
        // The cost icon is loaded from Resources by cost type; for CostType.none the previous
        // sprite stays.
        switch (_costType)
        {
            case CostType.WatchVideo:
                Instance.UnlockThisTankCostTypeImage.sprite = Resources.Load<Sprite>("UI/视频");
                break;
            case CostType.Coin:
                Instance.UnlockThisTankCostTypeImage.sprite = Resources.Load<Sprite>("UI/金币");
                break;
            case CostType.Gem:
                Instance.UnlockThisTankCostTypeImage.sprite = Resources.Load<Sprite>("UI/钻石");
                break;
        }

        // A price of zero blanks the text, and this check comes before the video case. A non-zero
        // video price reads "Free", and coin or gem prices show the number. BuyThisTank passes 0
        // after a purchase, which clears the label.
        if (_costValue == 0)
        {
            Instance.UnlockThisTankeCostValueText.text = string.Empty;
            return;
        }

        if (Instance.costType == CostType.WatchVideo)
        {
            Instance.UnlockThisTankeCostValueText.text = "Free";
            return;
        }

        Instance.UnlockThisTankeCostValueText.text = _costValue.ToString();
    }

    /// <summary>
    /// Hides the buy widgets only when the unlocked id is the one on display; unlike
    /// SelectTankIDView, it leaves UnlockWatchAdBTN and the mode buttons as they are.
    /// </summary>
    public static void UnlockTankIDView(int id)
    {
        if (Instance.SelectedTankIDView == id)
        {
            Instance.UnlockThisTankBTN.enabled = false;
            Instance.UnlockThisTankBTN.GetComponent<Image>().enabled = false;
            Instance.UnlockThisTankCostTypeImage.enabled = false;
            Instance.UnlockThisTankeCostValueText.enabled = false;
        }
    }

    #endregion

    #region Button Listener Area..

    /// <summary>
    /// Charges costValue in the currency named by costType. WatchVideo hands the tank id to an ad
    /// callback instead, and none only logs a failed buy.
    /// </summary>
    void BuyThisTank()
    {
        switch (costType)
        {
            case CostType.none:
                Singleton<GameAnalysticCtrl>.Instance.GA_SkinBuys(SelectedTankIDView, false);
                break;

            case CostType.WatchVideo:
                IAP_Ad.ShowAD(new IAP_Ad.AdCallbackTank(SelectedTankIDView));
                break;

            case CostType.Coin:
                // On a successful charge the tank becomes the current one, the unlock reward shows
                // and buyCallBack rebuilds the buttons. SelectTankIDView with price 0 then hides
                // the buy widgets and blanks the label. On a failed charge, the not-enough window
                // opens and the failed buy is logged.
                if (GlobalPersistanceData.CostCoin(costValue))
                {
                    GlobalPersistanceData.SetMyCurrentTankID(SelectedTankIDView);
                    RewardManager.Instance.ShowReward(RewardType.UnLock, RewardGood.tankSkin, SelectedTankIDView);
                    buyCallBack();
                    Singleton<GameAnalysticCtrl>.Instance.GA_SkinBuys(SelectedTankIDView, true);
                    SelectTankIDView(SelectedTankIDView, true, CostType.Coin, 0);
                }
                else
                {
                    TokenNotEnoghUICtrl.TokenNotEnighShowWindow(CostType.Coin);
                    Singleton<GameAnalysticCtrl>.Instance.GA_SkinBuys(SelectedTankIDView, false);
                    GA_Ctrl.unlocktank(SelectedTankIDView, false);
                }

                break;

            case CostType.Gem:
                if (GlobalPersistanceData.CostGem(costValue))
                {
                    GlobalPersistanceData.SetMyCurrentTankID(SelectedTankIDView);
                    RewardManager.Instance.ShowReward(RewardType.UnLock, RewardGood.tankSkin, SelectedTankIDView);
                    buyCallBack();
                    Singleton<GameAnalysticCtrl>.Instance.GA_SkinBuys(SelectedTankIDView, true);
                    SelectTankIDView(SelectedTankIDView, true, CostType.Gem, 0);
                }
                else
                {
                    TokenNotEnoghUICtrl.TokenNotEnighShowWindow(CostType.Gem);
                    Singleton<GameAnalysticCtrl>.Instance.GA_SkinBuys(SelectedTankIDView, false);
                    GA_Ctrl.unlocktank(SelectedTankIDView,false);
                }

                break;
        }
    }

    void OnMenueBtClick()
    {
    }

    /// <summary>
    /// Acts on limitType as updateBtnState last set it: playGame starts Endless mode, free starts a
    /// free-play ad for the viewed tank, and any other value only logs an error.
    /// </summary>
    void limitBtnListener()
    {
        if (limitType == ButtonType.playGame)
        {
            isThirdModle = false;
            GlobalPersistanceData.CurrentGameMode = GlobalPersistanceData.GameMode.Endless;
            GA_Ctrl.clickendless();
            GA_Ctrl.usetankstartgame(GlobalPersistanceData.MyCurrentTankID.Value);
            Singleton<GameAnalysticCtrl>.Instance.GA_Mode("Endless");
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("b");
            // Analytics sent only once: every mode's play branch checks the same "Joinendlesstime"
            // key, so the event fires on the first start of any mode and never after.
            if (!ES2.Exists("Joinendlesstime"))
            {
                GA_Ctrl.Joinendlesstime();
                ES2.Save(1, "Joinendlesstime");
            }

            // Free status 3 is written before the scene loads. Status 1 is the only value that
            // gets free-mode buttons from updateBtnState, so an unowned tank gets none after this.
            if (GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value != 3)
            {
                GlobalPersistanceData.setTankFree(SelectedTankIDView, 3);
            }

            // Scene 1 loads only if a LoadingScenesCtrl exists; without one nothing loads, though
            // the mode and flags above are already set.
            if (LoadingScenesCtrl.instance != null)
            {
                LoadingScenesCtrl.instance.Show(1);
            }
        }
        else if (limitType == ButtonType.free)
        {
            whichBtnType = WhichButtonType.limit;
            clickFreeListener();
        }
        else
        {
            Debug.LogError("limit模式的按钮状态的错了");
        }
    }

    /// <summary>
    /// Follows the same pattern as limitBtnListener, with an extra Unlock state. Once kills reach
    /// midCount, an Unlock click stops the icon shake, saves MidModleUnLock and rebuilds the
    /// buttons so the next click plays. Playing loads scene index 2 as GameMode.MidLevel.
    /// </summary>
    void midBtnListener()
    {
        if (midType == ButtonType.Unlock)
        {
            // StopCoroutine with a name stops only coroutines started under that name, which is
            // how shakeMidIconRotine is started everywhere in this class.
            StopCoroutine("shakeMidIconRotine");
            midShakeRotine = false;
            midModleBtnText.color = unLock;
            GlobalPersistanceData.Instance.MidModleUnLock = true;
            midModleBTN.gameObject.GetComponent<Image>().sprite = midUnLockBtnBackGroundImg;
            midLockTrans.gameObject.SetActive(false);
            updateBtnState(GlobalPersistanceData.GetTankCommodity(SelectedTankIDView).Owned.Value,
                GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value);
        }
        else if (midType == ButtonType.playGame)
        {
            isThirdModle = false;
            GlobalPersistanceData.CurrentGameMode = GlobalPersistanceData.GameMode.MidLevel;
            GA_Ctrl.clickmidlevel();
            GA_Ctrl.usetankstartgame(GlobalPersistanceData.MyCurrentTankID.Value);
            if (!ES2.Exists("Joinendlesstime"))
            {
                GA_Ctrl.Joinendlesstime();
                ES2.Save(1, "Joinendlesstime");
            }

            if (GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value != 3)
            {
                GlobalPersistanceData.setTankFree(SelectedTankIDView, 3);
            }

            if (LoadingScenesCtrl.instance != null)
            {
                LoadingScenesCtrl.instance.Show(2);
            }
        }
        else if (midType == ButtonType.free)
        {
            whichBtnType = WhichButtonType.mid;
            clickFreeListener();
        }
        else
        {
            Debug.LogError("mid模式的按钮状态的错了");
        }
    }


    /// <summary>
    /// Mirrors midBtnListener for the high-level mode: Unlock saves HightModleUnLock, and playGame
    /// loads scene index 3 as GameMode.HighLevel.
    /// </summary>
    void hightBtnListener()
    {
        if (hightType == ButtonType.Unlock)
        {
            StopCoroutine("shakeHightIconRotine");
            hightShakeRotine = false;
            hightModldBtnText.color = unLock;
            GlobalPersistanceData.Instance.HightModleUnLock = true;
            hightModleBTN.gameObject.GetComponent<Image>().sprite = hightUnLockBtnBackGroundImg;
            hightLockTrans.gameObject.SetActive(false);
            updateBtnState(GlobalPersistanceData.GetTankCommodity(SelectedTankIDView).Owned.Value,
                GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value);
        }
        else if (hightType == ButtonType.playGame)
        {
            isThirdModle = false;
            GlobalPersistanceData.CurrentGameMode = GlobalPersistanceData.GameMode.HighLevel;
            GA_Ctrl.clickhighlevel();
            Singleton<GameAnalysticCtrl>.Instance.GA_Mode("TimeLimit");
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("c");
            GA_Ctrl.usetankstartgame(GlobalPersistanceData.MyCurrentTankID.Value);
            if (!ES2.Exists("Joinendlesstime"))
            {
                GA_Ctrl.Joinendlesstime();
                ES2.Save(1, "Joinendlesstime");
            }

            if (GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value != 3)
            {
                GlobalPersistanceData.setTankFree(SelectedTankIDView, 3);
            }

            if (LoadingScenesCtrl.instance != null)
            {
                LoadingScenesCtrl.instance.Show(3);
            }
        }
        else if (hightType == ButtonType.free)
        {
            whichBtnType = WhichButtonType.hight;
            clickFreeListener();
        }
        else
        {
            Debug.LogError("hight模式的按钮状态的错了");
        }
    }

    /// <summary>
    /// Third mode, run from hightType and the high-level lock objects instead of a state of its
    /// own. Unlock saves HightModleUnLock and swaps this button's sprite. playGame sets
    /// isThirdModle, uses GameMode.Endless, hides this button's free tag and loads scene index 4.
    /// free records WhichButtonType.Christmas for FreeCallBackRotine.
    /// </summary>
    void christmasModleBtnListener()
    {
        if (hightType == ButtonType.Unlock)
        {
            StopCoroutine("shakeHightIconRotine");
            hightShakeRotine = false;
            christmasModleBtnText.color = unLock;
            GlobalPersistanceData.Instance.HightModleUnLock = true;
            christmasModleBTN.gameObject.GetComponent<Image>().sprite = christmasModleTranUnLockBtImg;
            hightLockTrans.gameObject.SetActive(false);
            updateBtnState(GlobalPersistanceData.GetTankCommodity(SelectedTankIDView).Owned.Value,
                GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value);
        }
        else if (hightType == ButtonType.playGame)
        {
            isThirdModle = true;
            GlobalPersistanceData.CurrentGameMode = GlobalPersistanceData.GameMode.Endless;
            christmasModleBtnT.gameObject.SetActive(false);
            GA_Ctrl.clickhighlevel();
            Singleton<GameAnalysticCtrl>.Instance.GA_Mode("christmasModle");
            GA_Ctrl.usetankstartgame(GlobalPersistanceData.MyCurrentTankID.Value);
            if (!ES2.Exists("Joinendlesstime"))
            {
                GA_Ctrl.Joinendlesstime();
                ES2.Save(1, "Joinendlesstime");
            }

            if (GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value != 3)
            {
                GlobalPersistanceData.setTankFree(SelectedTankIDView, 3);
            }

            if (LoadingScenesCtrl.instance != null)
            {
                LoadingScenesCtrl.instance.Show(4);
                // Set only after the loader has been asked for scene 4; Awake resets it to false
                // on the next menu load.
                isChristmasModle = true;
            }
        }
        else if (hightType == ButtonType.free)
        {
            whichBtnType = WhichButtonType.Christmas;
            clickFreeListener();
        }
        else
        {
            Debug.LogError("hight模式的按钮状态的错了");
        }
    }

    /// <summary>
    /// Used by the locked branch of updateBtnState. It stops both icon shakes and puts the locked
    /// sprite back on any mode that is still locked, so an icon shown as unlockable for an owned
    /// tank does not keep shaking on a locked tank.
    /// </summary>
    void setUnLock()
    {
        StopCoroutine("shakeMidIconRotine");
        midShakeRotine = false;
        StopCoroutine("shakeHightIconRotine");
        hightShakeRotine = false;
        if (!GlobalPersistanceData.Instance.MidModleUnLock)
        {
            midLockIconImg.sprite = Instance.LockBackGroundImg;
        }

        if (!GlobalPersistanceData.Instance.HightModleUnLock)
        {
            hightLockIconImg.sprite = Instance.LockBackGroundImg;
        }
    }

    #endregion

    /// <summary>
    /// Rebuilds the limit, mid, high and Christmas buttons and their stored ButtonType. For an
    /// owned tank, limit plays; mid and high play if unlocked, otherwise they show kills/needed and
    /// become Unlock once reached (120/100) or stay none. An unowned tank with free status 1 gets
    /// free-play buttons. Status 0, 2 or 3 disables all four, and any other status changes nothing.
    /// The defaults give the owned state.
    /// </summary>
    void updateBtnState(bool isOwn = true, int freeStatus = 3)
    {
        if (isOwn)
        {
            Instance.LimitModeBTN.interactable = true;
            Instance.LimitModeBTN.gameObject.GetComponent<Image>().sprite = Instance.LimitUnLockBtnBackGroundImg;
            Instance.limitMedleBtnText.color = Instance.unLock;
            limitBtnT.gameObject.SetActive(false);
            limitType = ButtonType.playGame;
            lockIcon.gameObject.SetActive(false);
            if (GlobalPersistanceData.Instance.MidModleUnLock)
            {
                midModleBTN.interactable = true;
                midModleBtnText.color = Instance.unLock;
                midLockTrans.gameObject.SetActive(false);
                midModleBTN.gameObject.GetComponent<Image>().sprite = Instance.midUnLockBtnBackGroundImg;
                midType = ButtonType.playGame;
                midBtnT.gameObject.SetActive(false);
            }
            else
            {
                midLockTrans.gameObject.SetActive(true);
                midModleBtnText.color = Instance.Lock;
                midKillNumText.text = MyAchievementData.Instance.MyKillCount.Value + "/" + midCount;

                // Reaching the threshold makes the button clickable in the Unlock state; the shake
                // starts only if midShakeRotine says it is not running yet.
                if (MyAchievementData.Instance.MyKillCount.Value >= midCount)
                {
                    midLockIconImg.sprite = Instance.UnLockBackGroundImg;
                    midModleBTN.interactable = true;
                    if (!midShakeRotine)
                    {
                        StopCoroutine("shakeMidIconRotine");
                        StartCoroutine("shakeMidIconRotine");
                    }

                    midBtnT.gameObject.SetActive(false);
                    midType = ButtonType.Unlock;
                }
                else
                {
                    midLockIconImg.sprite = Instance.LockBackGroundImg;
                    midModleBTN.interactable = false;
                    midBtnT.gameObject.SetActive(false);
                    midType = ButtonType.none;
                }
            }

            if (GlobalPersistanceData.Instance.HightModleUnLock)
            {
                hightModleBTN.interactable = true;
                hightModldBtnText.color = Instance.unLock;
                hightLockTrans.gameObject.SetActive(false);
                hightModleBTN.gameObject.GetComponent<Image>().sprite = Instance.hightUnLockBtnBackGroundImg;
                hightType = ButtonType.playGame;
                hightBtnT.gameObject.SetActive(false);

                // When high-level mode is unlocked, the Christmas button is enabled and given its
                // unlocked sprite along with it.
                christmasModleBTN.interactable = true;
                christmasModleBtnText.color = Instance.unLock;
                christmasModleBtnT.gameObject.SetActive(false);
               christmasModleBTN.gameObject.GetComponent<Image>().sprite = christmasModleTranUnLockBtImg;
            }
            else
            {
                MyLog.DebugLog("suozhu", MyLog.LogColor.yellow);
                hightLockTrans.gameObject.SetActive(true);
                hightModldBtnText.color = Instance.Lock;
                hightKillNumText.text = MyAchievementData.Instance.MyKillCount.Value + "/" + hightCount;

                if (MyAchievementData.Instance.MyKillCount.Value >= hightCount)
                {
                    hightLockIconImg.sprite = Instance.UnLockBackGroundImg;
                    hightModleBTN.interactable = true;
                    if (!hightShakeRotine)
                    {
                        StopCoroutine("shakeHightIconRotine");
                        StartCoroutine("shakeHightIconRotine");
                    }
                    hightBtnT.gameObject.SetActive(false);
                    hightType = ButtonType.Unlock;
                }
                else
                {
                    hightLockIconImg.sprite = Instance.LockBackGroundImg;
                    hightModleBTN.interactable = false;
                    hightBtnT.gameObject.SetActive(false);
                    hightType = ButtonType.none;
                }
            }
        }
        else
        {
            if (freeStatus == 1)
            {
                Instance.lockIcon.sprite = Instance.videoSprite;
                lockIcon.gameObject.SetActive(true);
                Instance.LimitModeBTN.interactable = true;
                Instance.LimitModeBTN.gameObject.GetComponent<Image>().sprite = Instance.LimitUnLockBtnBackGroundImg;
                Instance.limitMedleBtnText.color = Instance.unLock;
                limitBtnT.gameObject.SetActive(true);
                // Free-play text comes from configuration entry 1001, in the current language
                // through getContentTxt.
                limitText.text = getContentTxt(MyInfoData.getFreePlayConfigure("1001").contentID);
                limitType = ButtonType.free;

                if (GlobalPersistanceData.Instance.MidModleUnLock)
                {
                    midModleBTN.interactable = true;
                    midModleBTN.gameObject.GetComponent<Image>().sprite = Instance.midUnLockBtnBackGroundImg;
                    midModleBtnText.color = Instance.unLock;
                    midBtnT.gameObject.SetActive(true);
                    midText.text = getContentTxt(MyInfoData.getFreePlayConfigure("1001").contentID);
                    midType = ButtonType.free;
                }
                else
                {
                    midLockTrans.gameObject.SetActive(true);
                    midModleBtnText.color = Instance.Lock;
                    midKillNumText.text = MyAchievementData.Instance.MyKillCount.Value + "/" + midCount;

                    if (MyAchievementData.Instance.MyKillCount.Value >= midCount)
                    {
                        midLockIconImg.sprite = Instance.UnLockBackGroundImg;
                        midModleBTN.interactable = true;
                        if (!midShakeRotine)
                        {
                            StopCoroutine("shakeMidIconRotine");
                            StartCoroutine("shakeMidIconRotine");
                        }
                        midBtnT.gameObject.SetActive(false);
                        midType = ButtonType.Unlock;
                    }
                    else
                    {
                        midModleBTN.interactable = false;
                        midModleBTN.gameObject.GetComponent<Image>().sprite = Instance.midLockBtnBackGroundImg;
                        midModleBtnText.color = Instance.Lock;
                        midBtnT.gameObject.SetActive(false);
                        midType = ButtonType.none;
                    }
                }

                // High and Christmas become free-play buttons even while high-level mode is still
                // locked, whereas mid does so only once unlocked.
                hightModleBTN.interactable = true;
                hightModleBTN.gameObject.GetComponent<Image>().sprite = Instance.hightUnLockBtnBackGroundImg;
                hightModldBtnText.color = Instance.unLock;
                hightBtnT.gameObject.SetActive(true);
                hightText.text = getContentTxt(MyInfoData.getFreePlayConfigure("1001").contentID);
                hightType = ButtonType.free;

                christmasModleBTN.interactable = true;
                christmasModleBTN.gameObject.GetComponent<Image>().sprite = christmasModleTranUnLockBtImg;
                christmasModleBtnText.color = unLock;
                christmasModleBtnT.gameObject.SetActive(true);
            }
            else if (freeStatus == 3 || freeStatus == 0 || freeStatus == 2)
            {
                //使用次数已使用完
                limitBtnT.gameObject.SetActive(false);
                midBtnT.gameObject.SetActive(false);
                hightBtnT.gameObject.SetActive(false);
                christmasModleBtnT.gameObject.SetActive(false);
                // Unowned tank with no free play: the lock sprite replaces the video icon, and
                // every mode button is disabled with its locked background whatever the unlock
                // flags say. Those flags only decide whether the lock overlays and kill counts
                // show.
                Instance.lockIcon.sprite = Instance.lockSprite;
                lockIcon.gameObject.SetActive(true);
                Instance.LimitModeBTN.interactable = false;
                Instance.LimitModeBTN.gameObject.GetComponent<Image>().sprite = Instance.LimitLockBtnBackGroundImg;
                Instance.limitMedleBtnText.color = Instance.Lock;
                Instance.hightModleBTN.interactable = false;
                Instance.hightModleBTN.gameObject.GetComponent<Image>().sprite = Instance.hightLockBtnBackGroundImg;
                Instance.hightModldBtnText.color = Instance.Lock;
                Instance.christmasModleBTN.interactable = false;
                Instance.christmasModleBTN.gameObject.GetComponent<Image>().sprite = Instance.hightLockBtnBackGroundImg;
                Instance.christmasModleBtnText.color = Instance.Lock;
                Instance.midModleBTN.interactable = false;
                Instance.midModleBTN.gameObject.GetComponent<Image>().sprite = Instance.midLockBtnBackGroundImg;
                Instance.midModleBtnText.color = Instance.Lock;
                if (GlobalPersistanceData.Instance.MidModleUnLock)
                {
                    midLockTrans.gameObject.SetActive(false);
                    midType = ButtonType.none;
                }
                else
                {
                    midLockTrans.gameObject.SetActive(true);
                    midModleBtnText.color = Instance.Lock;
                    midKillNumText.text = MyAchievementData.Instance.MyKillCount.Value + "/" + midCount;

                    // Even with enough kills the type stays none here, so an unowned tank cannot
                    // trigger the mid unlock.
                    if (MyAchievementData.Instance.MyKillCount.Value >= midCount)
                    {
                        midType = ButtonType.none;
                    }
                    else
                    {
                        midModleBTN.interactable = false;

                        midModleBTN.gameObject.GetComponent<Image>().sprite = Instance.midLockBtnBackGroundImg;
                        midModleBtnText.color = Instance.Lock;
                        midBtnT.gameObject.SetActive(false);
                        midType = ButtonType.none;
                    }
                }

                if (GlobalPersistanceData.Instance.HightModleUnLock)
                {
                    hightLockTrans.gameObject.SetActive(false);
                    hightType = ButtonType.none;
                }
                else
                {
                    MyLog.DebugLog("suozhu", MyLog.LogColor.yellow);
                    hightLockTrans.gameObject.SetActive(true);
                    hightModldBtnText.color = Instance.Lock;
                    hightKillNumText.text = MyAchievementData.Instance.MyKillCount.Value + "/" + hightCount;

                    if (MyAchievementData.Instance.MyKillCount.Value >= hightCount)
                    {
                        hightType = ButtonType.none;
                    }
                    else
                    {
                        hightLockIconImg.sprite = LockBackGroundImg;
                        hightModleBTN.interactable = false;
                        hightBtnT.gameObject.SetActive(false);
                        hightType = ButtonType.none;
                    }
                }

                // Runs last, to stop any shake left over from an earlier owned-tank view.
                setUnLock();
            }
        }
    }

    /// <summary>
    /// Fades the current page out and the previous one in over 0.2 s. The input flags switch at
    /// once, so the page fading out can no longer be clicked. Index 0 wraps to the last page:
    /// Mathf.Repeat(-1, 4) is 3. The new page must have a Toggle at child 0 of child 0, which gets
    /// switched on.
    /// </summary>
    void ShowLeftTank()
    {
        TankCanvases[CurrentShowTankCanvasIndex].DOFade(0, 0.2f);
        TankCanvases[CurrentShowTankCanvasIndex].blocksRaycasts = false;
        TankCanvases[CurrentShowTankCanvasIndex].interactable = false;
        CurrentShowTankCanvasIndex--;
        CurrentShowTankCanvasIndex = (int) Mathf.Repeat(CurrentShowTankCanvasIndex, TankCanvases.Length);
        TankCanvases[CurrentShowTankCanvasIndex].DOFade(1, 0.2f);
        TankCanvases[CurrentShowTankCanvasIndex].blocksRaycasts = true;
        TankCanvases[CurrentShowTankCanvasIndex].interactable = true;
        TankCanvases[CurrentShowTankCanvasIndex].transform.GetChild(0).GetChild(0).GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Same as ShowLeftTank in the other direction; with 4 pages, index 3 wraps to 0.
    /// </summary>
    void ShowRightTank()
    {
        TankCanvases[CurrentShowTankCanvasIndex].DOFade(0, 0.2f);
        TankCanvases[CurrentShowTankCanvasIndex].blocksRaycasts = false;
        TankCanvases[CurrentShowTankCanvasIndex].interactable = false;
        CurrentShowTankCanvasIndex++;
        CurrentShowTankCanvasIndex = (int) Mathf.Repeat(CurrentShowTankCanvasIndex, TankCanvases.Length);
        TankCanvases[CurrentShowTankCanvasIndex].DOFade(1, 0.2f);
        TankCanvases[CurrentShowTankCanvasIndex].blocksRaycasts = true;
        TankCanvases[CurrentShowTankCanvasIndex].interactable = true;
        TankCanvases[CurrentShowTankCanvasIndex].transform.GetChild(0).GetChild(0).GetComponent<Toggle>().isOn = true;
    }

    /// <summary>
    /// Each frame the buy button is greyed only when its price is a video and no video ad is
    /// playable; every other case re-enables it, overriding interactable set anywhere else. Exactly
    /// one of watchAdBt and tapjoyBt is then shown, tapjoyBt when AdMgr.isShowTajoy is 1.
    /// </summary>
    void Update()
    {
        if (!IAP_Ad.IsVideoADPlayable.Value)
        {
            if (costType == CostType.WatchVideo)
            {
                UnlockThisTankBTN.interactable = false;
            }
            else
            {
                UnlockThisTankBTN.interactable = true;
            }
        }
        else
        {
            UnlockThisTankBTN.interactable = true;
        }
        if (AdMgr.isShowTajoy == 1)
        {
            watchAdBt.gameObject.SetActive(false);
            tapjoyBt.gameObject.SetActive(true);
        }
        else
        {
            watchAdBt.gameObject.SetActive(true);
            tapjoyBt.gameObject.SetActive(false);
        }
    }

    #region 解锁的抖动

    /// <summary>
    /// Editor context-menu hooks that start and stop the high-level icon shake by name.
    /// </summary>
    [ContextMenu("111")]
    public void shakeTest()
    {
        StartCoroutine("shakeHightIconRotine");
    }

    [ContextMenu("22")]
    public void shakestopTest()
    {
        StopCoroutine("shakeHightIconRotine");
    }

    /// <summary>
    /// Loops until stopped by name. Every 1.5 s it starts a 1 s DOTween shake of strength 5 on x
    /// and y with 25 vibrations, leaving a 0.5 s rest. Each shake's completion puts the icon back
    /// at local position zero, so the icon is expected to rest at its parent's origin.
    /// </summary>
    IEnumerator shakeMidIconRotine()
    {
        midShakeRotine = true;
        while (true)
        {
            midLockIconImg.GetComponent<RectTransform>().DOShakeAnchorPos(1f, new Vector3(5, 5), 25)
                .OnComplete(ShakeMidShadeComplete);
            yield return new WaitForSeconds(1.5f);
        }
    }

    void ShakeMidShadeComplete()
    {
        midLockIconImg.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    /// <summary>
    /// Same loop as shakeMidIconRotine, for the high-level lock icon.
    /// </summary>
    IEnumerator shakeHightIconRotine()
    {
        hightShakeRotine = true;
        while (true)
        {
            hightLockIconImg.GetComponent<RectTransform>().DOShakeAnchorPos(1f, new Vector3(5, 5), 25)
                .OnComplete(ShakeHightShadeComplete);
            yield return new WaitForSeconds(1.5f);
        }
    }

    void ShakeHightShadeComplete()
    {
        hightLockIconImg.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    #endregion

    /// <summary>
    /// 三个模式超级免费播放
    /// </summary>
    void clickFreeListener()
    {
        // Does nothing unless ad slot 3 has a playable video. Otherwise the second delegate turns
        // off input on this object's CanvasGroup, and the delegate given to AdCallbackFreeTank
        // turns it back on, so the menu takes no clicks between those two calls. The caller has
        // already stored the requesting mode in whichBtnType.
        if (IAP_Ad.GetIsVideoADPlayable(3))
        {
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("dp");
            var group = GetComponent<CanvasGroup>();
            Singleton<GameAnalysticCtrl>.Instance.videoId = 3;
            IAP_Ad.ShowAD(new IAP_Ad.AdCallbackFreeTank(SelectedTankIDView, () =>
            {
                group.interactable = true;
                group.blocksRaycasts = true;
            }), () =>
            {
                group.interactable = false;
                group.blocksRaycasts = false;
            });
        }
    }

    /// <summary>
    /// After a purchase, rebuilds the buttons from the tank's stored ownership and free status,
    /// then runs FreeCallBackRotine with free=false. That run hides the buy widgets and then goes
    /// through the same launch path, switching on whichBtnType.
    /// </summary>
    public void buyCallBack()
    {
        updateBtnState(GlobalPersistanceData.GetTankCommodity(SelectedTankIDView).Owned.Value,
            GlobalPersistanceData.getTankFree(SelectedTankIDView).free.Value);
        // Stopping by name first leaves only one FreeCallBackRotine running; the string overload
        // of StartCoroutine passes the single bool argument.
        StopCoroutine("FreeCallBackRotine");
        StartCoroutine("FreeCallBackRotine", false);
    }

    //免费领取的回调
    [ContextMenu("animation")]
    public void FreeCallBack()
    {
        // Marks the viewed tank with free status 2, then runs FreeCallBackRotine with free=true to
        // clear the free tags and start the recorded mode.
        GlobalPersistanceData.setTankFree(SelectedTankIDView, 2);
        StopCoroutine("FreeCallBackRotine");
        StartCoroutine("FreeCallBackRotine", true);
    }

    /// <summary>
    /// If the lock icon still shows, waits 0.5 s, hides the free tags (free) or the buy widgets
    /// (purchase), then the icon. In every case it waits a frame plus 0.5 s, resets the demo tank
    /// info and makes the viewed tank current. It then forces the recorded mode's type to playGame
    /// and calls its listener, starting the game without a second click; with the icon showing,
    /// that is about 1 s plus two frames.
    /// </summary>
    IEnumerator FreeCallBackRotine(bool free)
    {
        if (lockIcon.gameObject.activeSelf)
        {
            yield return new WaitForSeconds(0.5f);
            if (free)
            {
                limitBtnT.gameObject.SetActive(false);
                midBtnT.gameObject.SetActive(false);
                hightBtnT.gameObject.SetActive(false);
                christmasModleBtnT.gameObject.SetActive(false);
            }
            else
            {
                Instance.UnlockThisTankBTN.enabled = false;
                Instance.UnlockThisTankBTN.GetComponent<Image>().enabled = false;
                Instance.UnlockThisTankCostTypeImage.enabled = false;
                Instance.UnlockThisTankeCostValueText.enabled = false;
            }

            lockIcon.gameObject.SetActive(false);
            yield return null;
        }
        yield return null;
        yield return new WaitForSeconds(0.5f);

        TankFreeManager.Instance.UpdateCurrentDemoTankInfo(SelectedTankIDView); //玩完之后，需要重置一下免费展示
        GlobalPersistanceData.SetMyCurrentTankID(SelectedTankIDView);
        switch (whichBtnType)
        {
            case WhichButtonType.limit:
                limitType = ButtonType.playGame;
                limitBtnListener();
                break;
            case WhichButtonType.mid:
                midType = ButtonType.playGame;
                midBtnListener();
                break;
            case WhichButtonType.hight:
                hightType = ButtonType.playGame;
                hightBtnListener();
                break;
            case WhichButtonType.Christmas:
                // The Christmas case forces hightType because christmasModleBtnListener reads that
                // field.
                hightType = ButtonType.playGame;
                christmasModleBtnListener();
                break;
        }
    }

    /// <summary>
    /// Plays the unlock animation when the static isShowLockAni flag is set, and saves that it has
    /// been shown; otherwise keeps the animation image hidden.
    /// </summary>
    private void ShowLockAni()
    {
        if (isShowLockAni)
        {
            lockAnimation.gameObject.SetActive(true);
            StartCoroutine(_showLockAni());
            isHaveShowLockAni = true;
            ES2.Save(true, "isHaveShowLockAni");
        }
        else
        {
            lockAnimation.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// After 0.2 s it shows one sprite of animatorSprite per frame, so 30 sprites take 30 frames
    /// whatever the frame rate. It then hides the image and clears the flag so the next menu load
    /// skips it.
    /// </summary>
    IEnumerator _showLockAni()
    {
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < animatorSprite.Length; i++)
        {
            lockAnimation.sprite = animatorSprite[i];
            yield return null;
        }

        lockAnimation.gameObject.SetActive(false);
        isShowLockAni = false;
    }

    /// <summary>
    /// Looks up a text entry and returns the field for the current language. A language not in this
    /// chain gives an empty string, and any exception during the lookup is logged with the id and
    /// also gives an empty string.
    /// </summary>
    public static string getContentTxt(string contentID)
    {
        string content = string.Empty;
        try
        {

            if (GlobalPersistanceData.GetCurrentLanguage() == Language.CNSimple)
            {
                content = MyInfoData.getTextConfigure(contentID).CNSimple;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.CNTrad)
            {
                content = MyInfoData.getTextConfigure(contentID).CNTrad;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.English)
            {
                content = MyInfoData.getTextConfigure(contentID).English;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Japanese)
            {
                content = MyInfoData.getTextConfigure(contentID).Japanese;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.German)
            {
                content = MyInfoData.getTextConfigure(contentID).German;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Swedish)
            {
                content = MyInfoData.getTextConfigure(contentID).Swedish;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Danish)
            {
                content = MyInfoData.getTextConfigure(contentID).Danish;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Thai)
            {
                content = MyInfoData.getTextConfigure(contentID).Thai;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Korean)
            {
                content = MyInfoData.getTextConfigure(contentID).Korean;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Arabic)
            {
                content = MyInfoData.getTextConfigure(contentID).Arabic;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Portuguese)
            {
                content = MyInfoData.getTextConfigure(contentID).Portuguese;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.French)
            {
                content = MyInfoData.getTextConfigure(contentID).French;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Russian)
            {
                content = MyInfoData.getTextConfigure(contentID).Russian;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Vietnames)
            {
                content = MyInfoData.getTextConfigure(contentID).Vietnamese;
            }
            else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Turkish)
            {
                content = MyInfoData.getTextConfigure(contentID).Turkish;
            }
        }
        catch (Exception e)
        {
            Debug.LogError("contentID:" + contentID + "  " + e);
        }
        return content;
    }

    /// <summary>
    /// Removes the two listeners added in Start; both events are reached through their types, so
    /// without removal they would keep calling into this destroyed menu.
    /// </summary>
    private void OnDestroy()
    {
        UITweenTool.Instance.isMain = false;
        GlobalPersistanceData.CurrentLanguageChangeEvent.RemoveListener(ShowlockTxt);
        GameEvent.onServerFinishEvt.RemoveListener(ShowlockTxt);
    }

    #region 解锁看视频相关

    /// <summary>
    /// Checks the cooldown, then adds the click handler. When ad slot 12 has a playable video, a
    /// gem ad runs, and its completion shows a reward of rewardCount gems whose callback,
    /// OnWatchAdSuccess, starts the next cooldown. Start calls this once; a second call would add
    /// the handler twice.
    /// </summary>
    private void SetUnLockWatchAdBt()
    {
        CheckTimming();
        Instance.UnlockWatchAdBTN.onClick.AddListener(() =>
        {
            if (IAP_Ad.GetIsVideoADPlayable(12))
            {
                Singleton<GameAnalysticCtrl>.Instance.videoId = 12;
                IAP_Ad.ShowAD(new IAP_Ad.AdCallbackGem(0, "MainGem", () =>
                {
                    RewardManager.Instance.ShowReward(RewardType.WatchAd, RewardGood.gem, rewardCount, OnWatchAdSuccess);
                }));
            }
        });
    }

    /// <summary>
    /// Saves now as the last watch time under the ES2 key, so the cooldown survives reloading the
    /// menu, then rechecks to start the countdown.
    /// </summary>
    void OnWatchAdSuccess()
    {
        lastWatchTime = DateTime.Now;
        ES2.Save(lastWatchTime, mainGemLastWatchTime_Key);
        CheckTimming();
    }

    /// <summary>
    /// Decides from the saved time whether the 60 s cooldown is still running. If
    /// TjTools.GetSeconds gives 20 for the gap, 20 &lt; 60, so the button is disabled, its gem text
    /// and icon are hidden and a Timming coroutine starts. With no saved key, or a gap of 60 or
    /// more, the button is enabled and shows rewardCount.
    /// </summary>
    void CheckTimming()
    {
        if (ES2.Exists(mainGemLastWatchTime_Key))
        {
            Instance.lastWatchTime = ES2.Load<System.DateTime>(mainGemLastWatchTime_Key);
            if (TjTools.Instance.GetSeconds(Instance.lastWatchTime, DateTime.Now) < adTimming)
            {
                Instance.isTimming = true;
            }
            else
            {
                Instance.isTimming = false;
            }
        }
        else
        {
            Instance.isTimming = false;
        }


        if (Instance.isTimming)
        {
            Instance.timmingTxt.gameObject.SetActive(true);
            StartCoroutine(Timming());
            UnlockWatchAdBTN.interactable = false;
            UnlockWatchAdBTN.transform.Find("gemTxt").gameObject.SetActive(false);
            UnlockWatchAdBTN.transform.Find("gemImg").gameObject.SetActive(false);
            return;
        }

        Instance.timmingTxt.gameObject.SetActive(false);
        UnlockWatchAdBTN.interactable = true;
        UnlockWatchAdBTN.transform.Find("gemTxt").GetComponent<Text>().text = rewardCount.ToString();
        UnlockWatchAdBTN.transform.Find("gemTxt").gameObject.SetActive(true);
        UnlockWatchAdBTN.transform.Find("gemImg").gameObject.SetActive(true);
    }

    /// <summary>
    /// Once a second writes the seconds left (adTimming minus elapsed) to timmingTxt. The check
    /// comes after the wait, so the last value shown can be 0 or a little below before CheckTimming
    /// re-enables the button and this coroutine ends.
    /// </summary>
    IEnumerator Timming()
    {
        while (true)
        {
            dis = adTimming - TjTools.Instance.GetSeconds(lastWatchTime, DateTime.Now);
            timmingTxt.text = dis.ToString();
            yield return waitFor;
            if (dis <= 0)
            {
                CheckTimming();
                yield break;
            }
        }
    }

    #endregion
}
