/*
 * Drives the end-of-round screens of a tank battle: an optional revive offer, a reward chest
 * offer, the settlement panel with kills, rank, coins or gems and experience, a random ad-reward
 * card, a level-up popup and a trial-tank purchase panel. A round ends through the static
 * ShowGameOverUI, which stores the round's numbers on the single instance and calls setMessage;
 * that may first wait for a ranking effect, then initUI chooses between the revive panel and
 * gameOverShow. gameOverShow runs showBox, whose chest panel leads through CloseBox to
 * _gameOverShow, which pays out currency and experience and ends in GameOverShowAni. The istrue
 * flag pairs ShowGameOverUI with HideGameOverUI, and the static instance, killCount and
 * reviveTimes are shared with other code. Level-up data arrives earlier through the eventUpgrade
 * listener and is only shown once the settlement panel is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;
using Facebook.Unity;
using Tanks.Battle;
using Random = UnityEngine.Random;
public class GameOverUIController :MonoBehaviour
{  
    /// <summary>
    /// Set true while the end-of-round UI is up and cleared by HideGameOverUI.
    /// </summary>
    public bool inGameOver;
    public Text GemCountText;
    public Text CoinCountText;
    public Text killTip;
    public Animation aniRevive;
    public GameOverTip gameOverTip;//gameover 中间的广告提示
    /// <summary>
    /// Loaded from saved storage in Awake (default true), cleared at the end of _gameOverShow, and
    /// saved again in OnDestroy.
    /// </summary>
    public static bool isFirstGameOver;
    public CanvasGroup freePlayGroup;
    public GameObject demoParticalObj;
    public Button freeBuyBt;
    public Button freeNoBuyBt;
    public Text lastPriceTxt;
    public Text nowPriceTxt;
    public Text realPriceTxt;
    public Text unitPriceTxt;
    public Text  coinCountTxt;
    public Text gemCountTxt;
    public Image tankImg; 
    public Sprite gemIcon;
    public Sprite coinIcon;
    public Text lastLevelTxt;
    public Text nowLevelTxt;
    public Text firstTxt;
    public Text secondTxt;
    public Image firstIcon;
    public Image secondIcon;
    public GameObject upgradeObj;
    /// <summary>
    /// Set in Awake; the static entry points ShowGameOverUI and HideGameOverUI reach the component
    /// through it.
    /// </summary>
    public static GameOverUIController instance;
    /// <summary>
    /// Raised by the eventUpgrade listener and consumed once by the Upgrade coroutine after the
    /// settlement panel appears.
    /// </summary>
    private bool isShowUpgrade;
    /// <summary>
    /// True when the last matched level-reward row is not auto-granted, so Upgrade shows
    /// levelUpRewardGood and levelRewardCount through RewardManager.
    /// </summary>
    private bool isGetUpgradeReward;
    RewardGood levelUpRewardGood;
    int levelRewardCount;
    int gemCount;
    int coinCount;
    /// <summary>
    /// Reset to 0 in Awake and in GameOverShowAni; initUI compares it with AdMgr.reviveCount, or
    /// with 1 in the third mode, to decide whether the revive panel may open.
    /// </summary>
    public static int reviveTimes;
    private int upgradeLevel;

    //gameover浮窗
    bool isShowBoxAd;
    public GameObject top;
    public Text thirdTipText;
    public Text boxTitleTxt;
    public Image topRewardImg;
    public Button getRewardBt;
    public Button continueBt;
    public Transform goodBar;
    /// <summary>
    /// Static so the revive panel, the analytics calls and the delayed initUI in waitinitUI all
    /// read the kill count that ShowGameOverUI stored.
    /// </summary>
    public static int killCount;
    private int level;
    private int task;
    private string killByWho;

    public CanvasGroup canvasGroup;
    //这个就是个开关，消除提前结束的错误
    private bool istrue = false;
    public CanvasGroup reviveCanvasGroup;
    public Image Heart;
    public float ReviveTime = 10;
    private float reviveTime = 10;
    public Image reviveTimeSprite;
    public Button reviveUIBtnCircle;
    public Button reviveUIBtn;
    public Button contineBtn;
    public GameObject bigRevive;
    public CanvasGroup deadShowCanvaGroup;
    public Text reviveKillText;
    public Text reviveTxt;
    public static int propTime = 300;
    /// <summary>
    /// Inserted in red, padded with spaces, in place of the XXX marker of the kill tip text in
    /// setNameText.
    /// </summary>
    public static string hurtMenName = string.Empty;
    public int reviveKillCount = 8;
    public int reviveTask = 100;
    public int reviveLevel = 8;
    public Sprite gemsp;
    public Sprite coinsp;
    public Image coinImg;
    public TextView coinTexView;
    public Image doubleImage;
    public CanvasGroup gameOverCanvasGroup;
    public GameObject rankGo;
    public GameObject box_startPartical;
    public Button replayBtn;
    public Button reviveBtn;
    public Button doubleBtn;
    public Button backtoMainUIBtn;
    public Button shareBtn;
    public Button upgradeBtn;
    /// <summary>
    /// Base of the share link; ShareBtnClick appends the player's ranking to it.
    /// </summary>
    string url = "http://share.game.example?rank=";
    //gameOverUI cvs
    public Text rankText;
    public Text rankNameText;
    public Text killCountText;
    public Text killNameText;
    public Text goldCountText;
    public Text goldNameCountText;
    public Text expTxt;
    public Text replayNameText;
    public Text reviveNameText;
    public Text expNameTxt;
    public Text rewardsNameText;
    public Text tiptxt;//每局的tip
    public Text rewardsCountText;
    public CanvasGroup midGameoverPanel;//结算旁边的资源栏
    public Text tipTxt;//广告替换的tip

    public ParticleSystem gemPartical;
    public GemPartical getGemAni;
    public Animator gameOverAni;
    public CanvasGroup rewardAdGroup;
    public CanvasGroup nativeadGroup;
    public Button rewardNativeBt;
    /// <summary>
    /// Copies made by setMessage; SetReward reads _goldCount and the revive, box and experience
    /// steps read _rank and _killCount.
    /// </summary>
    private int _killCount, _rank, _goldCount;
    public int gameOverKillCount, gameOverTask, gameOverLevel;
    public Image rewardImg;
    public Button rewardBt;
    public Text rewardTxt, rewardBtTxt;
    public GameObject guangPtclObj;
    public GameObject hasRewardObj;
    public CanvasGroup noadTipCanvasGroup;
    /// <summary>
    /// Raw coin count of the round, kept for OnFreeNoBuyBtClick and doubleText.
    /// </summary>
    int goldCount;
    Tween tween;
    private bool doubleBtnShow;
    /// <summary>
    /// Marker entry placed in rewardPer; when the random pick lands on it, SetRewardShow treats the
    /// card as the trial-tank offer rather than a sprite path.
    /// </summary>
    private const string demoPlayPath = "demoPlayPath";
    /// <summary>
    /// The tank id chosen in SetRewardShow, as a string, used to load the trial card's tank icon.
    /// </summary>
    private string _demoPlayPath = string.Empty;
    /// <summary>
    /// Candidate tank ids that SetRewardShow filters to those still marked free and accepted by
    /// TankFreeManager.isFreeTank.
    /// </summary>
    int[] demoId = new int[] { 4001, 4002, 4003, 4004, 4005, 4006, 4007, 5001, 5002, 5003, 5004, 5005, 5006, 5007, 6001, 6002, 6003, 6004, 6005, 6006, 6007 };
    /// <summary>
    /// Puts every panel into its hidden state before the first round ends and binds the coin and
    /// gem totals to their texts so they update on their own.
    /// </summary>
    void Awake()
    {
        instance = this;
        this.isShowUpgrade = false;
        upgradeLevel = 0;
        this.isGetUpgradeReward = false;
        gameOverCanvasGroup.alpha = 0; 
        // The key field is initialised before Awake runs, so it is usable here even though it is
        // declared near the end of the class.
        isFirstGameOver = Singleton<TjTools>.Instance.LoadES2<bool>(isFirstGameOverKey, true);
        upgradeObj.SetActive(false); 
        top.SetActive(false);
        thirdTipText.gameObject.SetActive(false);
        gameOverTip.gameObject.SetActive(false);
        reviveTimes = 0;
        GlobalPersistanceData.Instance.MyCoin.SubscribeToText(CoinCountText);
        GlobalPersistanceData.Instance.MyGem.SubscribeToText(GemCountText);
        // hide also calls reviveHide, so the main, revive, free-play and settlement groups all
        // start invisible and ignore input.
        hide();
        HideFreePLay();
        gameOverHide();
        // Removed again in OnDestroy so a destroyed controller is not called by later level-ups.
        GameEvent.eventUpgrade.AddListener(UpdateIsShowUpgrade);
    }

    /// <summary>
    /// Button listeners are bound once here, after Awake has set up the panels.
    /// </summary>
    void Start()
    {
        initBtn();
    }

    /// <summary>
    /// Records a level-up so the next settlement shows the upgrade popup, and works out which
    /// rewards belong to the levels just gained.
    /// </summary>
    void UpdateIsShowUpgrade(int level)
    {
        isShowUpgrade = true;
        Debug.LogError("UpdateIsShowUpgrade:" + level);
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("k");

        // Asks the main menu to play its unlock animation once the new level reaches
        // AdMgr.lockLevel, unless it has already been shown.
        if (level >= AdMgr.lockLevel && !MainMenuUICtrl.isHaveShowLockAni)
        {
            MainMenuUICtrl.isShowLockAni = true;
        }

        upgradeLevel = level;
        
        // For each reward row, the inner loop walks the levels gained, from
        // PlayerInfoSystem.lastLevel+1 up to level; for example lastLevel 3 and level 5 checks
        // levels 4 and 5. A match overwrites gemCount and coinCount, so with several levels gained
        // only the last matching row's amounts are kept.
        for (int i = 0; i < MyInfoData.getLevelRewardConfigure().Length; i++)
        {
            for (int j = PlayerInfoSystem.lastLevel+1; j < level+1; j++)
            {
                if (j.ToString() == MyInfoData.getLevelRewardConfigure()[i].levelId)
                {
                    gemCount = int.Parse(MyInfoData.getLevelRewardConfigure()[i].rewardGem);
                    coinCount = int.Parse(MyInfoData.getLevelRewardConfigure()[i].rewardCoin);
                    // An isAuto value of "0" marks a reward the player receives in the popup
                    // (state Get); any other value marks the level's item as unGet.
                    if (MyInfoData.getLevelRewardConfigure()[i].isAuto == "0")
                    {
                        this.isGetUpgradeReward = true;
                        levelUpRewardGood = (RewardGood)int.Parse(MyInfoData.getLevelRewardConfigure()[i].rewardType);
                        levelRewardCount = int.Parse(MyInfoData.getLevelRewardConfigure()[i].rewardValue);
                        GameEvent.eventUpdateLevelRewardItemState.Invoke(j, ItemState.Get);
                       
                    }
                    else {
                        GameEvent.eventUpdateLevelRewardItemState.Invoke(j,ItemState.unGet);
                    }
                    // Stops at the first level matching this row and moves on to the next row.
                    break;
                }
            }
        }
               
    }

    /// <summary>
    /// Kills any running fade first, otherwise a fade-out started by hide would keep lowering alpha
    /// after it is set to 1 here.
    /// </summary>
    public void show(){
        canvasGroup.DOKill();
        canvasGroup.alpha=1;
        canvasGroup.blocksRaycasts=true;
        canvasGroup.interactable=true;
    }
    /// <summary>
    /// Alpha fades over one second, but input is cut off at once, so the fading panel cannot be
    /// clicked.
    /// </summary>
    public void hide(){
        reviveHide();
        canvasGroup.DOFade(0, 1f);
        canvasGroup.interactable=false;
        canvasGroup.blocksRaycasts=false;
    }
    /// <summary>
    /// Blocks clicks on the whole end-of-round UI without changing its alpha, so the screen stays
    /// visible while the return to the main menu starts.
    /// </summary>
    void setCanvasGroupInteractable()
    {
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Fills the upgrade popup and credits the level-up coins and gems gathered by
    /// UpdateIsShowUpgrade; Upgrade calls it only once per level-up.
    /// </summary>
    void ShowUpgrade()
    {
        // Text 175 is a format string that takes the level number.
        lastLevelTxt.text = string.Format(MainMenuUICtrl.getContentTxt("175"), PlayerInfoSystem.lastLevel.ToString());
        nowLevelTxt.text = string.Format(MainMenuUICtrl.getContentTxt("175"), PlayerInfoSystem.playerLevel.Value.ToString());
        GlobalPersistanceData.AddCoin(coinCount);
        GlobalPersistanceData.AddGem(gemCount);
        firstTxt.text = gemCount.ToString();
        secondTxt.text = coinCount.ToString();
    }

    /// <summary>
    /// Entry point for the end of a round; it stores the round's values even when the screen is
    /// already up, but only the first call until HideGameOverUI runs the rest.
    /// </summary>
    public static void ShowGameOverUI(int _killCount, int level ,int task,int goldCount,string killByWho,int rank)
    {
        // The spawned prefab's Awake is relied on to set instance before the lines below use it.
        if (instance == null)
        {
            Instantiate(Resources.Load<GameObject>("GameOverUI"));
        }
        instance.inGameOver = true;
        instance.goldCount = goldCount;
        killCount = _killCount;
        instance.level=level;
        instance.task = task;
        instance.killByWho = killByWho;
        // A repeat call while the screen is shown returns here, after the stored values have been
        // refreshed.
        if (instance.istrue == true)
        {
            return;
        }
        VibratorCtrl.instance.playVibrator();
        instance.istrue = true;
        instance.show();
        // Both paths show the same settlement; when a free-play trial is both active and finished,
        // the trial flag is cleared first.
        if (!Singleton<TankFreeManager>.Instance.isFreePlay || !Singleton<TankFreeManager>.Instance.IsFreePlayFinish())
        {
            instance.setMessage(_killCount,level,task,goldCount,killByWho,rank);
        }
        else {
            Singleton<TankFreeManager>.Instance.isFreePlay = false;
            instance.setMessage(_killCount, level, task, goldCount, killByWho, rank);
        }
        // Hides the leader crown while the end screen is up; HideGameOverUI puts it back.
        if (FindObjectOfType<ChartCtrl>() != null)
        {
            FindObjectOfType<ChartCtrl>().SetIsShowCrown(false);
        }
    }

    /// <summary>
    /// Does nothing unless a ShowGameOverUI or gameOverShow call set istrue, so a second hide is
    /// harmless.
    /// </summary>
    public static void HideGameOverUI() {
        if (instance.istrue == false)
        {
            return;
        }
        instance.inGameOver = false;
        instance.istrue = false;
        instance.hide();
        instance.gameOverHide();
        if (FindObjectOfType<ChartCtrl>() != null)
        {
            FindObjectOfType<ChartCtrl>().SetIsShowCrown(true);
        }
    }

    /// <summary>
    /// Clears the trial flag at once and opens the trial-tank purchase panel one second later.
    /// </summary>
    void ShowFreePlay()
    {
        Singleton<TankFreeManager>.Instance.isFreePlay = false;
        StartCoroutine(_ShowFreePlay());
       
    }

    /// <summary>
    /// The start time is stamped only the first time the offer appears, so later showings keep the
    /// original timing.
    /// </summary>
    IEnumerator _ShowFreePlay()
    {
        yield return new WaitForSeconds(1f);
        
        if (!Singleton<TankFreeManager>.Instance.isShowStart)
        {
            Singleton<TankFreeManager>.Instance.startTiming = DateTime.Now;
            Singleton<TankFreeManager>.Instance.isShowStart = true;
        }
        freePlayGroup.alpha = 1;
        freePlayGroup.interactable = true;
        freePlayGroup.blocksRaycasts = true;
        demoParticalObj.SetActive(true);
        gemCountTxt.text = Singleton<TankFreeManager>.Instance.GetCurrentDemoInfo().rewardGemCount.ToString();
        coinCountTxt.text = Singleton<TankFreeManager>.Instance.GetCurrentDemoInfo().rewardCoinCount.ToString();
        // Old listeners are removed so a repeated showing does not fire several purchase requests
        // per click.
        freeBuyBt.onClick.RemoveAllListeners();
        Singleton<TankFreeManager>.Instance.MarkCurrentFreeTank();
        // The tank id is captured now, so the unlock reward below uses the tank shown on this
        // panel.
        int demoId = Singleton<TankFreeManager>.Instance.demoTankId;
        freeBuyBt.onClick.AddListener(() => {
            IAP_Ad.RequestBuy(Singleton<TankFreeManager>.Instance.GetCurrentDemoGoodId());
        });

        // The static event is cleared before subscribing, so only this panel's handler runs after
        // a successful purchase.
        TankFreeManager.tanFreeBuySuccessEvent = null;
        TankFreeManager.tanFreeBuySuccessEvent += () =>
        {
            // After the unlock reward closes, the trial panel is dismissed into the normal
            // settlement and the trial's coin and gem bonus is credited.
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.UnLock, RewardGood.tankSkin, demoId, () => {
                OnFreeNoBuyBtClick();
                Singleton<TankFreeManager>.Instance.isShowStart = false;
                Singleton<TankFreeManager>.Instance.isFreePlay = false;
                GlobalPersistanceData.AddCoin(Singleton<TankFreeManager>.Instance.GetCurrentDemoInfo().rewardCoinCount);
                GlobalPersistanceData.AddGem(Singleton<TankFreeManager>.Instance.GetCurrentDemoInfo().rewardGemCount);
            });
            Singleton<TankFreeManager>.Instance.SetIsShowMain(false);
        };
        tankImg.sprite = SimpleLoader.LoadTankIcon(Singleton<TankFreeManager>.Instance.demoTankId.ToString());
        UPdateLocalMoney();
    }

    /// <summary>
    /// Expects the store price text as a currency unit and an amount separated by one space; for "$
    /// 1.99" it shows "$", "1.99" and a crossed-out price of 3.98, twice the amount.
    /// </summary>
    void UPdateLocalMoney()
    {
        string[] tempPrices=Singleton<TankFreeManager>.Instance.GetCurrentPriceTxt().text.Split(' ');
        unitPriceTxt.text=tempPrices[0];
        nowPriceTxt.text=tempPrices[1];
        Debug.Log(" tempPrices[0]:"+ tempPrices[0]+ " tempPrices[1]:"+ tempPrices[1]);
        lastPriceTxt.text = (float.Parse(tempPrices[1])*2).ToString();
    }

    void HideFreePLay()
    {
        freePlayGroup.alpha = 0;
        freePlayGroup.interactable = false;
        freePlayGroup.blocksRaycasts = false;
        demoParticalObj.SetActive(false);
    }

    /// <summary>
    /// Declining the trial returns to the normal settlement with the stored round values.
    /// </summary>
    void OnFreeNoBuyBtClick()
    {
        HideFreePLay();
        setMessage(killCount, level, task, goldCount, killByWho, _rank);
    }

    /// <summary>
    /// Opens the revive offer: it hides the settlement, resets the buttons, shows the kill count,
    /// and after a 1.5 second dark fade switches to the large revive art and its animation.
    /// </summary>
    void reviveShow()
    {
        // The tip text starts fully transparent.
        transform.Find("revive/tip").GetComponent<Text>().color = new Color(1, 1, 1, 0);
        Singleton<GameAnalysticCtrl>.Instance.GA_ReviveShow();
        gameOverHide();
        bigRevive.SetActive(false);
        deadShowCanvaGroup.alpha = 0;
        reviveUIBtn.interactable = true;
        reviveUIBtnCircle.interactable = true;
        contineBtn.interactable = true;
        contineBtn.gameObject.SetActive(false);
        // AdMgr decides whether the give-up button appears after AdMgr.invokeShowGiveUpTime
        // seconds or straight away.
        if (AdMgr.isInvokeShowGiveup == 1)
        {
            Invoke("ShowGiveUpBt", AdMgr.invokeShowGiveUpTime);
        }
        else
        {
            ShowGiveUpBt();
        }
        reviveKillText.text = killCount.ToString();
        reviveCanvasGroup.DOFade(1, 0.5f);
        reviveCanvasGroup.interactable = true;
        reviveCanvasGroup.blocksRaycasts = true;

        // The Android back key on this panel acts like giving up and goes to the settlement.
        AndroidBack.instance.PushBackStack(reviveCanvasGroup, OnContinueShow);
        var reviveTweenAni = deadShowCanvaGroup.DOFade(1, 1.5f).OnComplete(() =>
       {
           bigRevive.SetActive(true);
           deadShowCanvaGroup.alpha = 0;
           MonoSingleton<UITweenTool>.Instance.playAnimation(instance.aniRevive, "Revive", null, 1f);
       });

        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.fly, 1.5f, GlobalPersistanceData.Instance.SFXVolume);
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it breaks the delayed show in reviveShow.
    /// </summary>
    void ShowGiveUpBt()
    {
        contineBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the revive panel instantly, with no fade.
    /// </summary>
    void reviveHide()
    {
        reviveCanvasGroup.alpha = 0;
        reviveCanvasGroup.interactable = false;
        reviveCanvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// 中心
    /// </summary>
    public void SetReplayMiddle()
    {
        // Fixed anchored positions for the replay button; the vertical offset is the same in both
        // layouts.
        replayBtn.GetComponent<RectTransform>().anchoredPosition = new Vector3(506, -178, 0);
    }

    /// <summary>
    /// 左边
    /// </summary>
    public void SetReplayLeft()
    {
        replayBtn.GetComponent<RectTransform>().anchoredPosition = new Vector3(230, -178, 0);
    }

    /// <summary>
    /// Starts an endless grow-and-shrink pulse on the heart, or kills the heart's tweens to stop
    /// it.
    /// </summary>
    void HeartAnimPlay(bool isPlay)
    {
        if (isPlay)
        {
            Heart.rectTransform.DOScale(1.4f, 0.7f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            Heart.rectTransform.DOKill();
        }
    }

    /// <summary>
    /// Public way to skip straight to the settlement; it sets istrue so a later HideGameOverUI
    /// still works.
    /// </summary>
    public void gameOverShow(bool isCloseRevive)
    {
        istrue = true;
        gameOverShow(killCount,level,task, isCloseRevive);
    }
    /// <summary>
    /// The count, level and task arguments are not used; only the revive flag is passed on.
    /// </summary>
    void gameOverShow(int killCount,int level,int task,bool isCloseRevived){

        StartCoroutine(showBox(isCloseRevived));
    }

    /// <summary>
    /// Shows the chest offer; rank 1 gets chest 3, ranks 2 to 4 chest 2, and any other rank chest
    /// 1.
    /// </summary>
    IEnumerator showBox(bool isCloseRevived)
    {
        // Waits one frame before playing the settlement music and showing the tip.
        yield return 0;
        MonoSingleton<AudioController>.Instance.BGMPlay(AudioName.Settlementout, GlobalPersistanceData.Instance.SFXVolume);
        if (_rank == 1)
        {
            // Outside the HighLevel mode, a rank-1 finish first shows a two-second banner whose
            // text depends on the third mode, and every child Text gets the same string.
            if (GlobalPersistanceData.CurrentGameMode != GlobalPersistanceData.GameMode.HighLevel)
            {
                thirdTipText.gameObject.SetActive(true);
                if (MainMenuUICtrl.isThirdModle)
                {
                    thirdTipText.text = MainMenuUICtrl.getContentTxt("310");
                    foreach (Text item2 in thirdTipText.transform.GetComponentsInChildren<Text>())
                    {
                        item2.text = MainMenuUICtrl.getContentTxt("310");
                    }
                }
                else
                {
                    thirdTipText.text = MainMenuUICtrl.getContentTxt("123");
                    foreach (Text item2 in thirdTipText.transform.GetComponentsInChildren<Text>())
                    {
                        item2.text = MainMenuUICtrl.getContentTxt("123");
                    }
                }
                yield return new WaitForSeconds(2f);
                thirdTipText.gameObject.SetActive(false);
            }
            ShowBox(3);
        }
        else
        {
            // For other ranks the banner appears only when the revive panel was not just closed by
            // giving up.
            if (!isCloseRevived)
            {
                if (GlobalPersistanceData.CurrentGameMode != GlobalPersistanceData.GameMode.HighLevel)
                {
                    thirdTipText.gameObject.SetActive(true);
                    thirdTipText.text = MainMenuUICtrl.getContentTxt("123");
                    Text[] t = thirdTipText.transform.GetComponentsInChildren<Text>();
                    for (int i = 0; i < t.Length; i++)
                    {
                        Text item = t[i];
                        item.text = MainMenuUICtrl.getContentTxt("123");
                    }
                    yield return new WaitForSeconds(2f);
                    thirdTipText.gameObject.SetActive(false);
                }
            }

            if (_rank <= 4)
                ShowBox(2);
            else
                ShowBox(1);
        }
    }

    /// <summary>
    /// Final settlement step, reached from CloseBox: it records the play, pays currency and
    /// experience, decides on the revive button and shows the panel.
    /// </summary>
    void _gameOverShow(int killCount,int level,int task)
    {
        Singleton<TaskMgr>.Instance.SetPlayTimes(1);
        // The first death of a new user is detected by the saved key being absent; the key is
        // saved then, so only that one death counts as first.
        if (ES2.Exists(IAP_Ad.IsFirstDiedNewuserKey))
        {
            IAP_Ad.IsFirstDiedNewuser = false;
        }else
        {
            IAP_Ad.IsFirstDiedNewuser = true;
            ES2.Save(true, IAP_Ad.IsFirstDiedNewuserKey);
        }
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless)
        {
            AnalyzeLogic.LogEvent("SettlementScreen", "click", "Settlement_EndLess_time");
        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            AnalyzeLogic.LogEvent("SettlementScreen", "click", "Settlement_Time_time");
        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
        {
            AnalyzeLogic.LogEvent("SettlementScreen", "click", "Settlement_Battle_time");
        }

        GiftPackageCtrl.playCount++;
        Singleton<GameAnalysticCtrl>.Instance.interId = 0;
        replayBtn.interactable = true;
        reviveBtn.interactable = true;
        doubleBtn.interactable = true;
        shareBtn.interactable = true;
        backtoMainUIBtn.interactable = true;
        // UpdateExp adds experience and fills the experience text using the values stored by
        // setMessage.
        instance.UpdateExp(_killCount, _rank);
        // The interstitial is skipped when the player already started the chest video this round.
        if (!isShowBoxAd)
        {
            IAP_Ad.ShowInterAd();
        }
        // SetReward returns gems in the HighLevel mode and coins in the others, so the same value
        // is credited to the matching currency.
        int gemCount = SetReward();
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            GlobalPersistanceData.AddGem(gemCount);
        }
        else
        {
            GlobalPersistanceData.AddCoin(gemCount);
        }
        // In Endless mode the revive button shows only if reviving is still allowed and at least
        // one of kills, level or task reaches its AdMgr settlement threshold; every branch shows
        // the panel.
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless)
        {
            if (GameCtrl.instance.canRevice)
            {
                MyLog.DebugLog(string.Format("结算界面： killCount:{0}  {1},level:{2}  {3},task:{4} {5},canRevice:{6},Value:{7}", killCount, AdMgr.settlementrevivekill, level, AdMgr.settlementrevivelevel, task, AdMgr.settlementrevivetask, GameCtrl.instance.canRevice, IAP_Ad.IsVideoADPlayable.Value), MyLog.LogColor.blue);
                if (killCount >= AdMgr.settlementrevivekill || level >= AdMgr.settlementrevivelevel || task >= AdMgr.settlementrevivetask)
                {
                    if (GameCtrl.instance.canRevice)
                    {
                        reviveBtn.gameObject.SetActive(true);
                        GameOverShowAni(1);
                    }
                    else
                    {
                        reviveBtn.gameObject.SetActive(false);
                        GameOverShowAni(1);
                    }
                }
                else
                {
                    reviveBtn.gameObject.SetActive(false);
                    GameOverShowAni(1);
                }
            }
            else
            {
                reviveBtn.gameObject.SetActive(false);
                GameOverShowAni(1);
            }

        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            // Stops the AI from attacking and moving while the HighLevel settlement is shown;
            // RePlayGame turns both back on.
            TestCtrl.instance.ai攻击 = false;
            TestCtrl.instance.ai移动 = false;
            reviveBtn.gameObject.SetActive(false);
            GameOverShowAni(1);

        }
        else
        {
            reviveBtn.gameObject.SetActive(false);
            GameOverShowAni(1);
        }
        // The chest sparkle is hidden when no rewarded video can be played.
        if (!IAP_Ad.IsVideoADPlayable.Value)
        {
            box_startPartical.SetActive(false);
        }
        gameOverCanvasGroup.interactable = true;
        gameOverCanvasGroup.blocksRaycasts = true;
        // The Android back key on the settlement returns to the main menu.
        AndroidBack.instance.PushBackStack(gameOverCanvasGroup, OnBackToMainUi);
        isFirstGameOver = false;
    }

    /// <summary>
    /// Binds the fixed buttons once; the chest, reward-card and trial buttons are rebound each time
    /// their panels open.
    /// </summary>
    void initBtn()
    {
        // The round and long revive buttons do the same thing: if a revive video can play, success
        // disables the button, stops any further revive and hides the end screen.
        reviveUIBtnCircle.onClick.AddListener(() =>
        {
            Singleton<GameAnalysticCtrl>.Instance.videoId = 0;
            GlobalPersistanceData.Instance.reviveVideo = ReviveType.clickNotDone;
            if (GlobalPersistanceData.Instance.reviveVideo == ReviveType.normal)
            {
                GameCanvasGroupCtrl.instance.Show();
            }
            if (GlobalPersistanceData.Instance.reviveVideo == ReviveType.clickNotDone)
            {
                if (IAP_Ad.GetIsVideoADPlayable(0))
                {
                    IAP_Ad.ShowAD(new IAP_Ad.AdCallbackRevive(ReviveType.clickNotDone),
                        () =>
                        {
                            reviveUIBtnCircle.interactable = false;
                            GameCtrl.instance.canRevice = false;
                            HideGameOverUI();
                        });
                }
            }
        });
        reviveUIBtn.onClick.AddListener(() =>
        {
            Singleton<GameAnalysticCtrl>.Instance.videoId = 0;
            GlobalPersistanceData.Instance.reviveVideo=ReviveType.clickNotDone;
            if (GlobalPersistanceData.Instance.reviveVideo == ReviveType.normal)
            {
                GameCanvasGroupCtrl.instance.Show();
            }
            if (GlobalPersistanceData.Instance.reviveVideo == ReviveType.clickNotDone)
            {
                if (IAP_Ad.GetIsVideoADPlayable(0))
                {
                    IAP_Ad.ShowAD(new IAP_Ad.AdCallbackRevive(ReviveType.clickNotDone),
                        () =>
                        {
                            reviveUIBtn.interactable = false;
                            GameCtrl.instance.canRevice = false;
                            HideGameOverUI();
                        });
                }
            }
        });
        contineBtn.onClick.AddListener(OnContinueShow);
        replayBtn.onClick.AddListener(RePlayGame);
        backtoMainUIBtn.onClick.AddListener(OnBackToMainUi);
        // The upgrade button goes back to the main menu and asks it to open the upgrade page.
        upgradeBtn.onClick.AddListener(()=> {
            OnBackToMainUi();
            Singleton<GameAnalysticCtrl>.Instance.GA_SettlementUpgrade();
            MainMenuUICtrl.isShowUpgradePage = true;
        });
        // Sharing is offered once per settlement, since the button hides itself on click.
        shareBtn.onClick.AddListener(()=> {
            Singleton<GameAnalysticCtrl>.Instance.GA_ShareSettlement(100);
            shareBtn.gameObject.SetActive(false);
            shareBtn.interactable = false;
            GA_Ctrl.ShareCount(true);
            ShareBtnClick();
        });

        // Free-gem video: it pays 25 gems times the current gem buffer multiplier, read without
        // using up a charge, and hides its button after the reward closes.
        rewardNativeBt.onClick.AddListener(() =>
        {
            Singleton<GameAnalysticCtrl>.Instance.videoId = 4;
            if (IAP_Ad.GetIsVideoADPlayable(4))
            {
                var times = 1;
                if (Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes) &&
                    Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value[PlayerBufferCtrl.fivetimes] > 0)
                {
                    times = PlayerBufferCtrl.fivetimes;
                }
                else if (Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes) &&
                         Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value[PlayerBufferCtrl.doubleTimes] > 0)
                {
                    times = PlayerBufferCtrl.doubleTimes;
                }
                IAP_Ad.ShowAD(new IAP_Ad.AdCallbackGem(0, FInish_AD_SourceType.Dam_Freevideowatch, () =>
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, RewardGood.gem, 25 * times, () =>
                    {
                        rewardNativeBt.gameObject.SetActive(false);
                    });
                }));
            }
        });
        freeNoBuyBt.onClick.AddListener(OnFreeNoBuyBtClick);
    }

    /// <summary>
    /// Disables the home button and input, then raises the gameOver event with gotoMainUI for other
    /// code to leave the battle.
    /// </summary>
    void OnBackToMainUi()
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_HomeBtn();
        backtoMainUIBtn.interactable = false;
        setCanvasGroupInteractable();
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("m");
        GameEvent.evtGameOver.Invoke(GameOverOperationType.gotoMainUI);
    }

    /// <summary>
    /// Giving up on the revive goes to the settlement with the revive-closed flag set, so showBox
    /// skips the banner for ranks other than 1.
    /// </summary>
    void OnContinueShow()
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_NoReviveWatchVedio(killCount);
        contineBtn.interactable = false;
        reviveHide();
        gameOverShow(killCount,level,task,true);
    }

    /// <summary>
    /// Shows twice the round's raw coin count; no currency is credited here.
    /// </summary>
    public void doubleText()
    {
        goldCountText.text = (goldCount * 2).ToString(); 
    }

    /// <summary>
    /// The restart event is raised before the screen is hidden, so listeners run while the
    /// settlement is still marked as shown.
    /// </summary>
    void RePlayGame()
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_RestartBtn();
        replayBtn.interactable=false;
        TestCtrl.instance.ai攻击 = true;
        TestCtrl.instance.ai移动 = true;
        GameEvent.evtGameOver.Invoke(GameOverOperationType.restart);
        HideGameOverUI();
        GameCanvasGroupCtrl.instance.Show();
        replayBtn.interactable = true;
        if (BattleMonoCtrl.instance != null)
        {
            BattleMonoCtrl.instance.resetMat();
        }
        // Switches off the double button's Canvas, scaler and raycaster if it has them.
        SetGemShow(doubleBtn.gameObject, false);
        box_startPartical.SetActive(false);
        Singleton<GameAnalysticCtrl>.Instance.AddPlayTimes();
        Singleton<GameAnalysticCtrl>.Instance.UpdateStartGameTime();
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("l");
    }

    /// <summary>
    /// Decides per mode whether to offer a revive or to go to the settlement; level and task
    /// default to 1 and 0, which is what waitinitUI passes.
    /// </summary>
    void initUI(int killCount, int level = 1, int task = 0)
    {
        isShowBoxAd = false;
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless && !MainMenuUICtrl.isThirdModle)
        {
            MyLog.DebugLog(string.Format("killCount:{0}  {1},level:{2}  {3},task:{4} {5},canRevice:{6},Value:{7},reviveTimes{8}  {9}", killCount, AdMgr.Bigrevivekill, level, AdMgr.Bigrevivelevel, task, AdMgr.Bigrevivetask, GameCtrl.instance.canRevice, IAP_Ad.IsVideoADPlayable.Value, reviveTimes, AdMgr.reviveCount), MyLog.LogColor.blue);
            // In Endless mode, outside the third mode, the revive panel needs any one of kills,
            // level or task at its AdMgr.Big threshold, fewer than AdMgr.reviveCount revives used,
            // and a playable video.
            if (killCount >= AdMgr.Bigrevivekill || level >= AdMgr.Bigrevivelevel || task >= AdMgr.Bigrevivetask)
            {
                if (reviveTimes < AdMgr.reviveCount && IAP_Ad.GetIsVideoADPlayable(0))
                {
                    MyLog.DebugLog("显示复活", MyLog.LogColor.blue);
                    reviveShow();
                    HeartAnimPlay(true);
                }
                else
                {
                    MyLog.DebugLog("不显示复活", MyLog.LogColor.blue);
                    reviveHide();
                    HeartAnimPlay(false);
                    gameOverShow(killCount, level, task, false);
                }
            }
            else
            {
                MyLog.DebugLog("不显示复活", MyLog.LogColor.blue);
                reviveHide();
                HeartAnimPlay(false);
                gameOverShow(killCount, level, task, false);
            }
        }
        else if (MainMenuUICtrl.isThirdModle)
        {
            // The third mode allows at most one revive and none for a rank-1 finish.
            if (reviveTimes < 1 && _rank != 1)
            {
                reviveShow();
                HeartAnimPlay(true);
            }
            else
            {
                gameOverShow(killCount, level, task, false);
            }
        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            Singleton<GameAnalysticCtrl>.Instance.interId = 1;
            reviveHide();
            // HighLevel first fades in a time-over banner for one second, then shows the
            // settlement and destroys the banner.
            GameObject timeOver= Instantiate(Resources.Load<GameObject>("timeOver"));
            var u = timeOver.GetComponent<CanvasGroup>();
            u.alpha = 0;
            u.DOFade(1,1f).OnComplete(()=> { 
            gameOverShow(killCount, level, task, false);
                Destroy(timeOver);
            });
            rankGo.SetActive(true);
        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
        {
            reviveHide();
            gameOverShow(killCount, level, task, false);
            rankGo.SetActive(true);
        }
   
    }

    /// <summary>
    /// Fills the chest popup for the given box id from its config row; the coin, gem and experience
    /// amounts are captured by both click handlers.
    /// </summary>
    void ShowBox(int boxId)
    {
        top.SetActive(true);
        getRewardBt.gameObject.SetActive(true);
        boxTitleTxt.text = MainMenuUICtrl.getContentTxt("300");
        BoxConfig temp = MyInfoData.GetBoxConfig(boxId);
        goodBar.gameObject.SetActive(false);
        // The reward bar and all its children are hidden; nothing in this method shows them again.
        foreach (Transform item in goodBar)
        {
            item.gameObject.SetActive(false);
        }
        int idx = 0;
        int coinCount = int.Parse(temp.coin);
        int gemCount = int.Parse(temp.gem);
        int expCount = int.Parse(temp.exp);
        // Only box ids 1 to 3 have a chest sprite; any other id keeps the previous one.
        switch (boxId)
        {
            case 1:
                topRewardImg.sprite = Resources.Load<Sprite>("UI/top/宝箱1");
                break;
            case 2:
                topRewardImg.sprite = Resources.Load<Sprite>("UI/top/宝箱2");
                break;
            case 3:
                topRewardImg.sprite = Resources.Load<Sprite>("UI/top/宝箱3");
                break;
        }
        // Listeners are replaced, not added, because ShowBox runs every round and closures from a
        // past round would pay its amounts.
        getRewardBt.onClick.RemoveAllListeners();
        getRewardBt.onClick.AddListener(() =>
        {
            if (IAP_Ad.GetIsVideoADPlayable(1))
            {
                Debug.LogError("Box ad");
                isShowBoxAd = true;
                Singleton<GameAnalysticCtrl>.Instance.videoId = 2;
                IAP_Ad.ShowAD(new IAP_Ad.AdCallBackCommon(() =>
                {
                    OnBoxAdFinihSuccess(coinCount, gemCount, expCount);
                }, OnBoxAdFinihFailed));
            }
        });
        // Tapping the chest image works the same as the get-reward button.
        topRewardImg.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
        topRewardImg.gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            if (IAP_Ad.GetIsVideoADPlayable(1))
            {
                Debug.LogError("Box ad");
                isShowBoxAd = true;
                Singleton<GameAnalysticCtrl>.Instance.videoId = 2;
                IAP_Ad.ShowAD(new IAP_Ad.AdCallBackCommon(() =>
                {
                    OnBoxAdFinihSuccess(coinCount, gemCount, expCount);
                }, OnBoxAdFinihFailed));
            }
        });
        continueBt.onClick.RemoveAllListeners();
        continueBt.onClick.AddListener(CloseBox);
        // The chest sound plays one second later, through the method's name.
        base.Invoke("SoundBoxMusic", 1f);

    }

    void SoundBoxMusic()
    {
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.comeout, GlobalPersistanceData.Instance.SFXVolume);
    }

    /// <summary>
    /// Only amounts above zero become reward entries; closing the reward view continues to the
    /// settlement through CloseBox.
    /// </summary>
    void OnBoxAdFinihSuccess(int coinCount,int gemCount,int expCount)
    {
        top.SetActive(false);
        List<RewardInfo> rs = new List<RewardInfo>();
        if (coinCount > 0)
        {
            rs.Add(new RewardInfo(RewardType.Extra, RewardGood.coin, coinCount));
        }
        if (gemCount > 0)
        {
            rs.Add(new RewardInfo(RewardType.Extra, RewardGood.gem, gemCount));
        }
        if (expCount> 0)
        {
            rs.Add(new RewardInfo(RewardType.Extra, RewardGood.exp, expCount));
        }
        MonoSingleton<RewardManager>.Instance.ShowReward(rs.ToArray(), CloseBox);
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.open, GlobalPersistanceData.Instance.SFXVolume);
    }

    /// <summary>
    /// A failed or cancelled video still continues to the settlement.
    /// </summary>
    void OnBoxAdFinihFailed()
    {
        Debug.LogError("OnBoxAdFinihFailed");
        CloseBox();
    }

    /// <summary>
    /// Every path out of the chest popup goes through here to reach _gameOverShow.
    /// </summary>
    void CloseBox()
    {
        top.SetActive(false);
        _gameOverShow(killCount, level, task);
    }

    /// <summary>
    /// Writes the kill and rank texts and stores the round values, then starts initUI, delayed by
    /// the ranking effect for a MidLevel first place or a HighLevel top three.
    /// </summary>
    public void setMessage(int killCount, int level, int task,int goldCount,string killByWho,int rank)
    {
        MyLog.DebugLog("jinbishuliang:  " + goldCount, MyLog.LogColor.yellow);
        // Counts the end screen toward the interstitial counter on every call.
        AdMgr.Instance.interCout += 1;
        MyLog.DebugLog("paihang:" + rank, MyLog.LogColor.blue);
        killCountText.text=killCount.ToString();
        rankText.text=rank.ToString();
        this._killCount = killCount;
        this._rank = rank;
        this._goldCount = goldCount;
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel && rank == 1)
        {
            GameObject firstNo1 = Instantiate(Resources.Load<GameObject>("BattleNo1"));
            BattleFPXCtrl battleFPX = firstNo1.GetComponent<BattleFPXCtrl>();
            battleFPX.init(1);
            float time = firstNo1.GetComponent<BattleFPXCtrl>().holdOnTime;
            // Started by name, so the coroutine is found through its method name; it waits the
            // effect's holdOnTime before initUI.
            StartCoroutine("waitinitUI", time);
        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel && rank <= 3)
        {
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("h");
            GameObject firstNo1 = Instantiate(Resources.Load<GameObject>("BattleNo1"));
            BattleFPXCtrl battleFPX = firstNo1.GetComponent<BattleFPXCtrl>();
            battleFPX.init(rank);
            float time = firstNo1.GetComponent<BattleFPXCtrl>().holdOnTime;
            StartCoroutine("waitinitUI", time);
        }
        else
        {
            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("e");
            initUI(killCount, level, task);
        }
        // Runs straight away, before any delayed initUI, because it parses the rank and kill texts
        // set just above.
        setNameText();
    }
    /// <summary>
    /// Uses the static killCount with level 1 and task 0 instead of the round's level and task.
    /// </summary>
    IEnumerator waitinitUI(float time)
    {
        yield return new WaitForSeconds(time);
        initUI(killCount, 1, 0);
    }

    void setNameText()
    {
        expNameTxt.text=MainMenuUICtrl.getContentTxt("179");
        rankNameText.text=MainMenuUICtrl.getContentTxt("116");
        killNameText.text=MainMenuUICtrl.getContentTxt("117");
        goldNameCountText.text=MainMenuUICtrl.getContentTxt("51");

        replayNameText.text=MainMenuUICtrl.getContentTxt("65");
        reviveNameText.text=MainMenuUICtrl.getContentTxt("62");
        rewardsNameText.text=MainMenuUICtrl.getContentTxt("118");
        rewardsCountText .text=MainMenuUICtrl.getContentTxt("119");
        // Text 61 carries the marker XXX, replaced by the name in red with a space on each side.
        killTip.text=MainMenuUICtrl.getContentTxt("61").Replace("XXX", string.Format("<color=#FF0000FF>{0}{1}{2}</color>", " " , hurtMenName," "));

        reviveTxt.text = MainMenuUICtrl.getContentTxt("62");

        MyLog.DebugLog(rankText.text +"   "+killCountText.text, MyLog.LogColor.blue);
        // The tip depends on rank and kill count, parsed back from the texts setMessage wrote, so
        // those texts must hold plain numbers.
        tiptxt.text = GetTip.GetOGameOverTip(int.Parse(rankText.text.ToString()), int.Parse(killCountText.text.ToString()));

        // Outside the third mode every text under Mid/gameover gets text 123; in the third mode
        // rank 1 gets 310 and other ranks get 311 followed by the rank.
        Text[] t = base.transform.Find("Mid/gameover").GetComponentsInChildren<Text>();
        for (int i = 0; i < t.Length; i++)
        {
            if (!MainMenuUICtrl.isThirdModle)
            {
                t[i].text = MainMenuUICtrl.getContentTxt("123");
            }
            else
            {
                if (_rank == 1)
                {
                    t[i].text = MainMenuUICtrl.getContentTxt("310");
                }
                else
                {
                    t[i].text = MainMenuUICtrl.getContentTxt("311") + _rank;
                }
            }
        }
        Text[] reviveTexts =  base.transform.Find("revive/deadShow/Image").GetComponentsInChildren<Text>();
        foreach (var item in reviveTexts)
        {
            item.text = MainMenuUICtrl.getContentTxt("124");
        }
    }

    /// <summary>
    /// Shares the link with the player's ranking appended, and ShareRes handles the result.
    /// </summary>
    void ShareBtnClick()
    {
        FB.ShareLink(new Uri(url + ChartCtrl.MyRanking.ToString()), "Tankr.io", string.Empty, new Uri(url + ChartCtrl.MyRanking.ToString()), ShareRes);
    }

    /// <summary>
    /// Grants 20 gems only when the share was not cancelled and the one-time share award flag is
    /// still set, then clears the flag so it is paid once.
    /// </summary>
    void ShareRes(IShareResult result)
    {
        if (!result.Cancelled && MyAchievementData.Instance.ShareAward.Value)
        {
            GlobalPersistanceData.AddGem(20);
            MyAchievementData.SetShareAward(false);
        }
    }

    /// <summary>
    /// Switches the settlement animator to its stop state and fades the panel out over one second,
    /// with input cut off at once.
    /// </summary>
    void gameOverHide()
    {
        gameOverAni.SetBool("isStop", true);
        gameOverAni.SetBool("isStart", false);
        gameOverCanvasGroup.DOFade(0, 1);
        gameOverCanvasGroup.interactable = false;
        gameOverCanvasGroup.blocksRaycasts = false;
        guangPtclObj.SetActive(false);
        MonoSingleton<UITweenTool>.Instance.UpdateShadow();
    }

    /// <summary>
    /// Logs time analytics by mode and by whether the round had a revive, then shows the settlement
    /// and starts the ad, reward, tip, upgrade and music steps; the index argument is not used.
    /// </summary>
    void GameOverShowAni(int index)
    {
        if (!Singleton<GameAnalysticCtrl>.Instance.isRevive)
        {
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless)
            {
                Singleton<GameAnalysticCtrl>.Instance.GA_EndlseeTime(killCount);
            }
            else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel && !MainMenuUICtrl.isThirdModle)
            {
                Singleton<GameAnalysticCtrl>.Instance.GA_TimeLimitTime(killCount);
            }
        }
        else
        {
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless)
            {
                Singleton<GameAnalysticCtrl>.Instance.GA_EndlessTimeRevive(killCount);
            }
            else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel && !MainMenuUICtrl.isThirdModle)
            {
                Singleton<GameAnalysticCtrl>.Instance.GA_TimelimitTimeRevive(killCount);
            }
            else if (MainMenuUICtrl.isThirdModle)
            {
                Singleton<GameAnalysticCtrl>.Instance.GA_ThirdModleTime(killCount);
            }
        }


        Singleton<GameAnalysticCtrl>.Instance.GA_SettlementScreen(GlobalPersistanceData.CurrentGameMode.ToString());

        // The revive count is reset here, so each settlement starts a fresh revive budget.
        reviveTimes = 0;
        canvasGroup.alpha = 1;
        gameOverCanvasGroup.alpha = 1;
        gameOverCanvasGroup.interactable = true;
        gameOverCanvasGroup.blocksRaycasts = true;
        
        gameOverAni.SetBool("isStart", true);
        gameOverAni.SetBool("isStop", false);
        ShowNativeAd();
        SetRewardShow();
        AdMgr.Instance.setGameCount();
        ShowTip();
        StartCoroutine(Upgrade());
        StartCoroutine(PlayMusic());
    }

    /// <summary>
    /// Timing: four fly sounds at 0.8, 1.0, 1.2 and 1.4 seconds, then the closing sound at 2.6
    /// seconds.
    /// </summary>
    IEnumerator PlayMusic()
    {
        yield return new WaitForSeconds(0.6f);
        for (int i = 0; i < 4; i++)
        {
            yield return new WaitForSeconds(0.2f);
            MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.fly, GlobalPersistanceData.Instance.SFXVolume);
        }
        yield return new WaitForSeconds(1.2f);
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.demo, GlobalPersistanceData.Instance.SFXVolume);
    }

    /// <summary>
    /// The level-2 tip appears six seconds later, and upgradeLevel is cleared so it shows only once
    /// per level-up.
    /// </summary>
    void ShowTip()
    {
        if (upgradeLevel == 2)
        {
            StartCoroutine(ShowTip2());
        }
        upgradeLevel = 0;
    }

    IEnumerator ShowTip2()
    {
        yield return new WaitForSeconds(6f);
        gameOverTip.gameObject.SetActive(true);
        gameOverTip.Show2();
        guangPtclObj.SetActive(false);
    }

    IEnumerator ShowTip3()
    {
        yield return new WaitForSeconds(6f);
        gameOverTip.gameObject.SetActive(true);
        gameOverTip.Show3();
        guangPtclObj.SetActive(false);
    }

    /// <summary>
    /// Waits 0.1 second and only continues if the settlement is fully visible; then input is
    /// blocked for 3.5 seconds, the upgrade popup is shown for 2 seconds, and any pending level
    /// reward follows.
    /// </summary>
    IEnumerator Upgrade()
    {
        yield return new WaitForSeconds(0.1f);
        if (gameOverCanvasGroup.alpha == 1)
        {
            Debug.LogError("isShowUpgrade:" + isShowUpgrade);
            if (isShowUpgrade)
            {
                canvasGroup.blocksRaycasts = false;
                yield return new WaitForSeconds(3.5f);
                canvasGroup.blocksRaycasts = true;
                upgradeObj.SetActive(true);
                ShowUpgrade();
                // Cleared after the coins and gems are credited, so later settlements do not pay
                // them again.
                isShowUpgrade = false;
                yield return new WaitForSeconds(2f);
                upgradeObj.SetActive(false);
                if (isGetUpgradeReward)
                {
                    MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.LevelUp,levelUpRewardGood, levelRewardCount);
                    isGetUpgradeReward = false;
                }
            }
        }
    }

    /// <summary>
    /// Picks the random reward card under the settlement and binds its button to the matching
    /// rewarded video.
    /// </summary>
    void SetRewardShow()
    {
        noadTipCanvasGroup.alpha = 0;
        hasRewardObj.SetActive(false);

        // Default trial tank, replaced by a random pick from the tanks in demoId still marked
        // free.
        string tempPath = "5003";
        List<int> tankidlist = new List<int>();
        foreach (int item in demoId)
        {
            if (GlobalPersistanceData.getTankFree(item).free.Value == 1 && Singleton<TankFreeManager>.Instance.isFreeTank(item))
            {
                tankidlist.Add(item);
            }
        }
        if (tankidlist.Count > 0)
        {
            tempPath = tankidlist[UnityEngine.Random.Range(0, tankidlist.Count)].ToString();
        }
        _demoPlayPath = tempPath;


        // Endless mode offers a coin card where other modes offer a gem card; the last entry is
        // the trial-tank marker.
        string[] rewardPer = new string[] { };
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.Endless)
        {
            rewardPer = new string[] { "UI/shop/coinCard5", "UI/shop/expCard5", "gameover/gift", demoPlayPath };
        }else
        {
            rewardPer = new string[] { "UI/shop/gemCard5", "UI/shop/expCard5", "gameover/gift", demoPlayPath };
        }
       
        int n = 0;
        guangPtclObj.SetActive(true);
        // n becomes an index into rewardPer; index 3 is the trial-tank entry, shown with the tank
        // icon and text 111.
        n = Random.Range(0, 100);
        if (n < 100)
        {
            n = 3;
        }
        else if (n < 95)
        {
            n = 2;
        }
        else if (n < 97.5f)
        {
            n = 1;
        } else {
            n = 0;
        }

        if (n != 3)
        {
            rewardImg.sprite = Resources.Load<Sprite>(rewardPer[n]);
            rewardBtTxt.text = MainMenuUICtrl.getContentTxt("196");
        }else {
            rewardImg.sprite = SimpleLoader.LoadTankIcon(_demoPlayPath);
            rewardBtTxt.text = MainMenuUICtrl.getContentTxt("111");
        }
        Singleton<TjTools>.Instance.SetTextureFit(rewardImg,new Vector2(200,200));
        rewardBt.gameObject.SetActive(true);
        // Listeners are replaced so only the card picked this round responds.
        rewardBt.onClick.RemoveAllListeners();
        Debug.Log("随机到的奖励：" + n);
        switch (rewardPer[n])
        {
            case "UI/shop/coinCard5":
                rewardTxt.text = string.Format(MainMenuUICtrl.getContentTxt("194"), "<color=#FF0000FF>5</color>");
                // Each buffer card plays a video with its own id and, on success, adds a
                // five-round buffer through AdCallBackBuffer and hides the card.
                rewardBt.onClick.AddListener(() =>
                {
                    if (IAP_Ad.GetIsVideoADPlayable(5))
                    {
                        Singleton<GameAnalysticCtrl>.Instance.videoId = 5;
                        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ga");
                        IAP_Ad.ShowAD(new IAP_Ad.AdCallBackBuffer(RewardGood.coinBufferfive, OnGetRewardSuccess));
                    }
                    else
                    {
                        NoAdTip();
                    }
                });
                break;
            case "UI/shop/expCard5":
                rewardTxt.text = string.Format(MainMenuUICtrl.getContentTxt("193"), "<color=#FF0000FF>5</color>");
                rewardBt.onClick.AddListener(() =>
                {
                    if (IAP_Ad.GetIsVideoADPlayable(7))
                    {
                        Singleton<GameAnalysticCtrl>.Instance.videoId = 7;
                        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ga");
                        IAP_Ad.ShowAD(new IAP_Ad.AdCallBackBuffer(RewardGood.expBufferfive, OnGetRewardSuccess));
                    }
                    else
                    {
                        NoAdTip();
                    }
                });
                break;
            case "UI/shop/gemCard5":
                rewardTxt.text = string.Format(MainMenuUICtrl.getContentTxt("195"), "<color=#FF0000FF>5</color>");
                rewardBt.onClick.AddListener(() =>
                {
                    if (IAP_Ad.GetIsVideoADPlayable(6))
                    {
                        Singleton<GameAnalysticCtrl>.Instance.videoId = 6;
                        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ga");
                        IAP_Ad.ShowAD(new IAP_Ad.AdCallBackBuffer(RewardGood.gemBufferfive, OnGetRewardSuccess));
                    }
                    else
                    {
                        NoAdTip();
                    }
                });
                break;
            case "gameover/gift":
                rewardTxt.text = MainMenuUICtrl.getContentTxt("198");
                Singleton<TjTools>.Instance.SetTextureFit(rewardImg,new Vector2(350,300));
                // The gift card pays 25 gems after the video and then hides the card.
                rewardBt.onClick.AddListener(() =>
                {
                    if (IAP_Ad.GetIsVideoADPlayable(1))
                    {
                        Singleton<GameAnalysticCtrl>.Instance.videoId = 2;
                        IAP_Ad.ShowAD(new IAP_Ad.AdCallbackGem(0,FInish_AD_SourceType.Dam_Freevideowatch,()=> {
                            FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ga");
                            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, RewardGood.gem, 25, OnGetRewardSuccess);
                        }));
                    }
                    else
                    {
                        NoAdTip();
                    }
                });
                break;
            case demoPlayPath:
                rewardTxt.text=MainMenuUICtrl.getContentTxt("111");
                Singleton<TjTools>.Instance.SetTextureFit(rewardImg,new Vector2(230,230));
                // The trial card, after its video, marks the tank as in trial if it is still free,
                // selects it as the current tank and starts a new round with it.
                rewardBt.onClick.AddListener(() =>
                {
                    if (IAP_Ad.GetIsVideoADPlayable(3))
                    {
                        Singleton<GameAnalysticCtrl>.Instance.videoId = 3;
                        IAP_Ad.ShowAD(new IAP_Ad.AdCallBackCommon(() =>
                        {
                            // tempPath is captured by the closure, so the tank chosen when the
                            // card was built is used even if the card is rebuilt later.
                            if (Singleton<TankFreeManager>.Instance.isFreeTank(int.Parse(tempPath)))
                            {
                                Singleton<TankFreeManager>.Instance.UpdateCurrentDemoTankInfo(int.Parse(tempPath));
                                GlobalPersistanceData.setTankFree(int.Parse(tempPath), 2);
                            }
                            GlobalPersistanceData.SetMyCurrentTankID(int.Parse(tempPath));
                            RePlayGame();
                        
                        }));
                    }
                    else
                    {
                        NoAdTip();
                    }
                });
                break;
        }
    }

    /// <summary>
    /// Shows the no-video tip at full opacity, then fades it out over one second after one second;
    /// the kill first drops any fade still running.
    /// </summary>
    void NoAdTip()
    {
        noadTipCanvasGroup.DOKill();
        noadTipCanvasGroup.alpha = 1;
        Observable.Timer(TimeSpan.FromSeconds(1))
            .Subscribe(_ => {
                noadTipCanvasGroup.DOFade(0, 1);
            });
    }

    /// <summary>
    /// Swaps the reward button for the received marker.
    /// </summary>
    void OnGetRewardSuccess()
    {
        rewardBt.gameObject.SetActive(false);
        hasRewardObj.SetActive(true);

    }

    /// <summary>
    /// Turns the object's Canvas, CanvasScaler and GraphicRaycaster on or off, skipping any it
    /// lacks.
    /// </summary>
    void SetGemShow(GameObject obj, bool bl)
    {
        if (obj.GetComponent<GraphicRaycaster>() != null)
        {
            obj.GetComponent<GraphicRaycaster>().enabled = bl;
        }
        if (obj.GetComponent<CanvasScaler>() != null)
        {
            obj.GetComponent<CanvasScaler>().enabled = bl;
        }

        if (obj.GetComponent<Canvas>() != null)
        {
            obj.GetComponent<Canvas>().enabled = bl;
        }
    }

    /// <summary>
    /// Works out the round's payout and fills the gold text: gems in HighLevel, coins otherwise,
    /// times the buffer multiplier, using up one buffer charge.
    /// </summary>
    private int SetReward()
    { 
        int coin = 0;
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            int result = 1;
            // The five-times buffer wins over the double buffer; one charge of the chosen buffer
            // is used.
            if (Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes) && Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value[PlayerBufferCtrl.fivetimes] > 0)
            {
                result = PlayerBufferCtrl.fivetimes;
                Singleton<PlayerBufferCtrl>.Instance.AddGemBufffer(PlayerBufferCtrl.fivetimes, -1);
            }
            else if (Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes) && Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value[PlayerBufferCtrl.doubleTimes] > 0)
            {
                result = 2;
                Singleton<PlayerBufferCtrl>.Instance.AddGemBufffer(PlayerBufferCtrl.doubleTimes, -1);
            }


            coinImg.sprite = gemsp;
            // One gem per full 50 coins plus one; for 120 coins, 120 / 50 = 2, plus 1 is 3, and
            // with the double buffer 6, shown as 3 then +3 in orange.
            coin = (_goldCount / 50 + 1) * result;
            if (result == 1)
            {
                goldCountText.text = string.Format("+{0}", coin.ToString());
            }
            else
            {
                // The text shows the base amount, then the bonus part in orange.
                goldCountText.text = string.Format("{0}<color=#FE7A19FF>+{1}</color>", coin / result, coin - (coin / result));
            }
            coinTexView.SetCurrentID(0);
        }
        else
        {
            coinImg.sprite = coinsp;
            int result = 1;
            if (Singleton<PlayerBufferCtrl>.Instance.coinBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes) && Singleton<PlayerBufferCtrl>.Instance.coinBuffer.Value[PlayerBufferCtrl.fivetimes] > 0)
            {
                result = PlayerBufferCtrl.fivetimes;
                Singleton<PlayerBufferCtrl>.Instance.AddCoinBufffer(PlayerBufferCtrl.fivetimes, -1);
            }
            else if (Singleton<PlayerBufferCtrl>.Instance.coinBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes) && Singleton<PlayerBufferCtrl>.Instance.coinBuffer.Value[PlayerBufferCtrl.doubleTimes] > 0)
            {
                result = 2;
                Singleton<PlayerBufferCtrl>.Instance.AddCoinBufffer(PlayerBufferCtrl.doubleTimes, -1);
            }
            // Outside HighLevel the raw coins are multiplied; 40 coins with the double buffer give
            // 80, shown as 40 then +40.
            coin = _goldCount * result;
            if (result == 1)
            {
                goldCountText.text = string.Format("+{0}", coin.ToString());
            }
            else
            {
                goldCountText.text = string.Format("{0}<color=#FE7A19FF>+{1}</color>", coin / result, coin - (coin / result));
            }
            coinTexView.SetCurrentID(1);
        }

        coinImg.SetNativeSize();
        return coin;

    }

    /// <summary>
    /// Adds the round's experience from the kill table, the rank table and the base experience,
    /// times the experience buffer, and returns the total.
    /// </summary>
    public int UpdateExp(int skillCount, int rank)
    {
        int skillSocre = 0;
        int rankScore = 0;
        int totalScore = 0;
        // Below the first kill threshold the last row's experience is used; otherwise the loop
        // keeps the experience of the last row whose threshold is reached and stops at the first
        // one not reached. The last row is never matched in the loop.
        if (skillCount < int.Parse(MyInfoData.getLevelExpSkillConfig()[0].killCount))
        {
            skillSocre = int.Parse(MyInfoData.getLevelExpSkillConfig()[MyInfoData.getLevelExpSkillConfig().Length-1].expCount);
        }else {
            for (int i = 0; i < MyInfoData.getLevelExpSkillConfig().Length-1; i++)
            {
                if (skillCount >= int.Parse(MyInfoData.getLevelExpSkillConfig()[i].killCount))
                {
                    skillSocre = int.Parse(MyInfoData.getLevelExpSkillConfig()[i].expCount);
                }
                else
                {
                    break;
                }
            }

        }

        // A rank past the second-to-last row's rank uses the last row's experience; otherwise the
        // loop keeps the experience of the last row whose rank value is at or below the player's
        // rank.
        if (rank > int.Parse(MyInfoData.getLevelRankSkillConfig()[MyInfoData.getLevelRankSkillConfig().Length - 2].rank))
        {
            rankScore = int.Parse(MyInfoData.getLevelRankSkillConfig()[MyInfoData.getLevelRankSkillConfig().Length - 1].expCount);
        }
        else
        {
            for (int i = 0; i < MyInfoData.getLevelRankSkillConfig().Length-1; i++)
            {
                if (rank >= int.Parse(MyInfoData.getLevelRankSkillConfig()[i].rank))
                {
                    rankScore = int.Parse(MyInfoData.getLevelRankSkillConfig()[i].expCount);
                }
                else
                {
                    break;
                }
            }
        }
       
        int result = 1;
        if (Singleton<PlayerBufferCtrl>.Instance.expBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes)
            && Singleton<PlayerBufferCtrl>.Instance.expBuffer.Value[PlayerBufferCtrl.fivetimes] > 0)
        {
            result = PlayerBufferCtrl.fivetimes;
            Singleton<PlayerBufferCtrl>.Instance.AddExpBuffer(PlayerBufferCtrl.fivetimes, -1);
        }else if (Singleton<PlayerBufferCtrl>.Instance.expBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes)
          && Singleton<PlayerBufferCtrl>.Instance.expBuffer.Value[PlayerBufferCtrl.doubleTimes] > 0)
        {
            result = 2;
            Singleton<PlayerBufferCtrl>.Instance.AddExpBuffer(PlayerBufferCtrl.doubleTimes, -1);
        }
        // For example 30 kill experience, 20 rank experience and 10 base experience with the
        // double buffer give (30 + 20 + 10) * 2 = 120, shown as 60 then +60.
        totalScore = (skillSocre + rankScore + Singleton<PlayerInfoSystem>.Instance.baseExp) * result;
        PlayerInfoSystem.SetplayerExp(PlayerInfoSystem.playerExp.Value + totalScore);

        if (result == 1)
        {
            instance.expTxt.text = string.Format("+{0}", totalScore);
        }
        else
        {
            instance.expTxt.text = string.Format("{0}<color=#FE7A19FF>+{1}</color>", totalScore / result, totalScore - (totalScore / result));
        }

        return totalScore;
    }

    /// <summary>
    /// Keeps the native ad group hidden and non-interactive, shows the reward ad group, and hides
    /// the free-gem video button.
    /// </summary>
    public void ShowNativeAd()
    {
        nativeadGroup.alpha = 1;
        nativeadGroup.alpha = 0;
        nativeadGroup.interactable = false;
        nativeadGroup.blocksRaycasts = false;
        rewardAdGroup.alpha = 1;
        rewardAdGroup.interactable = true;
        rewardAdGroup.blocksRaycasts = true;
        rewardAdGroup.gameObject.SetActive(true);
        rewardNativeBt.gameObject.SetActive(false);
    }

    string isFirstGameOverKey = "isFirstGameOverGameOverUIController";

    /// <summary>
    /// Saves the first-game-over flag and drops the upgrade listener added in Awake.
    /// </summary>
    private void OnDestroy()
    {
        ES2.Save(isFirstGameOver, isFirstGameOverKey);
        GameEvent.eventUpgrade.RemoveListener(UpdateIsShowUpgrade);
    }

}
