/*
 * Runs a shop panel with three tabs (coins, gems, buffers) plus a free-reward section. Start wires
 * each paid tier button to a store purchase by product id and records their price labels in a
 * shared static list, which LocalMoney refreshes when local pricing is on. The tab toggles show
 * one CanvasGroup and hide the other two. The free buttons are locked for a five-minute cooldown
 * stored as Unix seconds in GlobalPersistanceData: checkTime compares the current time against
 * that stamp, and a coroutine counts the remaining seconds down. Show and Hide are static and
 * reach the scene object through Instance, so Awake must have run first.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

public class BuyTokenUICtrl : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. The static Show and Hide use it without a null check.
    /// </summary>
    public static BuyTokenUICtrl Instance;

    public CanvasGroup CanvasGrp;

    /// <summary>
    /// Recreated in every Awake, so a new panel drops earlier entries. Start adds 13 pairs: 5 gem,
    /// 5 coin and 3 buffer labels. The Tier1 buttons are not added.
    /// </summary>
    public static List<BuyShowInfo> buyShowInfoList;

    /// <summary>
    /// OpenGemWindowBTN and OpenShopUI both open the gem tab. OpenCoinWindowBTN opens the coin tab.
    /// </summary>
    public Button OpenGemWindowBTN, OpenCoinWindowBTN, OpenShopUI;

    public Button CloseWindowBTN;

    public Button GemTier1BTN;
    public Button GemTier2BTN;
    public Button GemTier3BTN;
    public Button GemTier4BTN;
    public Button GemTier5BTN;
    public Button GemTier6BTN;

    public Button GemTier1_1BTN;
    public Button GemTier2_1BTN;
    public Button GemTier3_1BTN;
    public Button GemTier4_1BTN;
    public Button GemTier5_1BTN;
    public Button GemTier6_1BTN;

    public Button CoinTier1BTN;
    public Button CoinTier2BTN;
    public Button CoinTier3BTN;
    public Button CoinTier4BTN;
    public Button CoinTier5BTN;
    public Button CoinTier6BTN;

    public Button CoinTier1_1BTN;
    public Button CoinTier2_1BTN;
    public Button CoinTier3_1BTN;
    public Button CoinTier4_1BTN;
    public Button CoinTier5_1BTN;
    public Button CoinTier6_1BTN;

    public Button BufferTier1BTN;
    public Button BufferTier2BTN;
    public Button BufferTier3BTN;

    public Button BufferTier1_1BTN;
    public Button BufferTier2_1BTN;
    public Button BufferTier3_1BTN;

    public Toggle CoinGrpToggle;
    public Toggle GemGrpToggle;
    public Toggle BufferToggle;

    public Button watchAdBt;
    public Text watchAdTxt;

    public CanvasGroup BuyCoinGrp, BuyGemGrp, BufferGrp;
    public RectTransform coinRect, gemRect, bufferRect;

    /// <summary>
    /// Each tab's RectTransform is moved back to this anchored position in Start and in every Show.
    /// </summary>
    private Vector2 initPos = new Vector2(0, -90f);

    public Text coinVideoText, GemVideoText;

    public GameObject[] AdImage;

    public GemPartical gemAni;

    /// <summary>
    /// While false, Hide schedules ShowGift 0.2 s after its hide tween completes.
    /// </summary>
    public static bool isHaveShowGift;

    /// <summary>
    /// Cooldown length in seconds, set to 300 in Awake.
    /// </summary>
    private int totalTimer;
    /// <summary>
    /// Ad-availability flags from IAP_Ad. They reach the free buttons only once the cooldown has
    /// elapsed, in checkTime or in the coroutine.
    /// </summary>
    private bool canCoinShow;
    private bool canGemShow;

    /// <summary>
    /// Cached so the once-per-second countdown does not allocate a new wait object on each tick.
    /// </summary>
    private WaitForSeconds waitSeconds = new WaitForSeconds(1);

    /// <summary>
    /// Remaining cooldown seconds. checkTime computes it and coolDownRotine decrements it.
    /// </summary>
    private int coolDown;

    /// <summary>
    /// checkTime sets this while a cooldown is still running, and the coroutine clears it when the
    /// count reaches zero.
    /// </summary>
    bool canCoolDown;

    private void Awake()
    {
        Instance = this;

        totalTimer = 5 * 60;

        BuyTokenUICtrl.buyShowInfoList = new List<BuyShowInfo>();
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    IEnumerator SetRewardVideoEnable()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
        }
    }

    /// <summary>
    /// Waits 0.6 s, then plays the gem animation and the ParticleSystem on its first child. It is
    /// started after a watched-ad gem reward is granted.
    /// </summary>
    IEnumerator GetGem()
    {
        yield return new WaitForSeconds(0.6f);
        gemAni.Play();
        gemAni.transform.GetChild(0).GetComponent<ParticleSystem>().Play();
    }

    void Start()
    {
        CanvasGrp = GetComponent<CanvasGroup>();

        // Both toggles are cleared before their listeners are added below, so these assignments
        // trigger no tab-switching handler.
        GemGrpToggle.isOn = false;
        CoinGrpToggle.isOn = false;

        OpenGemWindowBTN.onClick.AddListener(() =>
        {
            GA_Ctrl.clickgem();
            // Show(1) plays the gem list animation. Setting isOn afterwards fires the gem tab
            // listener only if the toggle was off, because a Unity Toggle raises onValueChanged
            // only on change.
            Show(1);
            SkillUpgradeUICtrl.Hide();
            GemGrpToggle.isOn = true;
            Singleton<GameAnalysticCtrl>.Instance.GA_Shop();
        });

        OpenCoinWindowBTN.onClick.AddListener(() =>
        {
            GA_Ctrl.clickcoin();
            Show();
            SkillUpgradeUICtrl.Hide();
            CoinGrpToggle.isOn = true;
            Singleton<GameAnalysticCtrl>.Instance.GA_Shop();
        });

        OpenShopUI.onClick.AddListener(() =>
        {
            GA_Ctrl.clickstore();
            Show(1);
            SkillUpgradeUICtrl.Hide();
            GemGrpToggle.isOn = true;

            Singleton<GameAnalysticCtrl>.Instance.GA_Shop();
        });

        CloseWindowBTN.onClick.AddListener(Hide);

        // Each emission updates an availability flag and re-runs checkTime, so the free buttons
        // follow ad availability at once. The implicit Unity bool check skips the work once the
        // button object has been destroyed.
        IAP_Ad.IsVideoADPlayable.Subscribe((x) =>
        {
            if (GemTier1BTN)
            {
                Instance.canGemShow = true;

                Instance.checkTime();
            }
        });

        IAP_Ad.IsVideoADPlayable.Subscribe((x) =>
        {
            if (CoinTier1BTN)
            {

                Instance.canCoinShow = x;

                Instance.checkTime();
            }
        });

        watchAdBt.onClick.AddListener(() =>
        {
            // The analytics video id is recorded before the playability check for slot 4, so it is
            // set even when no ad plays.
            Singleton<GameAnalysticCtrl>.Instance.videoId = 4;

            if (IAP_Ad.GetIsVideoADPlayable(4))
            {
                // The reward multiplier starts at 1. A fivetimes buffer with a positive count is
                // checked first and wins over doubleTimes. Each constant is used both as a
                // dictionary key and as the multiplier.
                var times = 1;

                if (Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.fivetimes) && Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value[PlayerBufferCtrl.fivetimes] > 0)
                {
                    times = PlayerBufferCtrl.fivetimes;
                }
                else if (Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value.ContainsKey(PlayerBufferCtrl.doubleTimes) && Singleton<PlayerBufferCtrl>.Instance.gemBuffer.Value[PlayerBufferCtrl.doubleTimes] > 0)
                {
                    times = PlayerBufferCtrl.doubleTimes;
                }

                // When the ad completes, a flow event is logged and a reward popup shows 25 ×
                // times gems, so 25 when no buffer is active. When the popup closes, the same
                // multiplier goes to AddGemBufffer and the gem animation starts.
                IAP_Ad.ShowAD(new IAP_Ad.AdCallbackGem(0, "Dam_Freevideowatch", () =>
				      {

					      FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ga");

					      MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, RewardGood.gem, 25 * times, () =>
					      {
						      Singleton<PlayerBufferCtrl>.Instance.AddGemBufffer(times);

						      StartCoroutine(GetGem());
					      });
				      }), null);
            }
        });

        // The Tier1 gem and coin buttons get no purchase listener. They are the free buttons gated
        // in checkTime. The _1 copies below request the same product ids as these buttons.
        GemTier2BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity30"); });
        GemTier3BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity3"); });
        GemTier4BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity4"); });
        GemTier5BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity5"); });
        GemTier6BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity6"); });

        // Each BuyShowInfo pairs a button's price label with its product id. GetChild(0) requires
        // the first child of every listed button to carry a Text. Only the non-_1 buttons are
        // registered.
        buyShowInfoList.Add
          (
            new BuyShowInfo(GemTier2BTN.transform.GetChild(0).GetComponent<Text>(), "commodity30"));
        buyShowInfoList.Add(new BuyShowInfo(GemTier3BTN.transform.GetChild(0).GetComponent<Text>(), "commodity3"));
        buyShowInfoList.Add(new BuyShowInfo(GemTier4BTN.transform.GetChild(0).GetComponent<Text>(), "commodity4"));
        buyShowInfoList.Add(new BuyShowInfo(GemTier5BTN.transform.GetChild(0).GetComponent<Text>(), "commodity5"));
        buyShowInfoList.Add(new BuyShowInfo(GemTier6BTN.transform.GetChild(0).GetComponent<Text>(), "commodity6"));

        GemTier2_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity30"); });
        GemTier3_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity3"); });
        GemTier4_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity4"); });
        GemTier5_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity5"); });
        GemTier6_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity6"); });

        CoinTier2_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity17"); });
        CoinTier3_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity16"); });
        CoinTier4_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity15"); });
        CoinTier5_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity14"); });
        CoinTier6_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity12"); });

        CoinTier2BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity17"); });
        CoinTier3BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity16"); });
        CoinTier4BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity15"); });
        CoinTier5BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity14"); });
        CoinTier6BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity12"); });

        buyShowInfoList.Add(new BuyShowInfo(CoinTier2BTN.transform.GetChild(0).GetComponent<Text>(), "commodity17"));
        buyShowInfoList.Add(new BuyShowInfo(CoinTier3BTN.transform.GetChild(0).GetComponent<Text>(), "commodity16"));
        buyShowInfoList.Add(new BuyShowInfo(CoinTier4BTN.transform.GetChild(0).GetComponent<Text>(), "commodity15"));
        buyShowInfoList.Add(new BuyShowInfo(CoinTier5BTN.transform.GetChild(0).GetComponent<Text>(), "commodity14"));
        buyShowInfoList.Add(new BuyShowInfo(CoinTier6BTN.transform.GetChild(0).GetComponent<Text>(), "commodity12"));

        // Buffer tier numbers do not map in order to product ids: tier 1 buys commodity1003.
        BufferTier1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity1003"); });
        BufferTier2BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity1001"); });
        BufferTier3BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity1002"); });

        BufferTier1_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity1003"); });
        BufferTier2_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity1001"); });
        BufferTier3_1BTN.onClick.AddListener(() => { IAP_Ad.RequestBuy("commodity1002"); });

        buyShowInfoList.Add(new BuyShowInfo(BufferTier1BTN.transform.GetChild(0).GetComponent<Text>(), "commodity1003"));
        buyShowInfoList.Add(new BuyShowInfo(BufferTier2BTN.transform.GetChild(0).GetComponent<Text>(), "commodity1001"));
        buyShowInfoList.Add(new BuyShowInfo(BufferTier3BTN.transform.GetChild(0).GetComponent<Text>(), "commodity1002"));

        // Only the coin group is hidden here. The gem and buffer groups keep whatever state the
        // scene gives them.
        BuyCoinGrp.alpha = 0;
        BuyCoinGrp.interactable = false;
        BuyCoinGrp.blocksRaycasts = false;

        // Each tab listener acts only on true. Switching a toggle off changes nothing, and the
        // next toggle switched on hides the other groups. Alpha, interactable and blocksRaycasts
        // are set together so a hidden tab neither shows nor takes clicks.
        CoinGrpToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                MyLog.DebugLog("coingroup", MyLog.LogColor.blue);

                GA_Ctrl.StoreGold();

                BuyCoinGrp.alpha = 1f;
                BuyCoinGrp.interactable = true;
                BuyCoinGrp.blocksRaycasts = true;

                BuyGemGrp.alpha = 0;
                BuyGemGrp.interactable = false;
                BuyGemGrp.blocksRaycasts = false;

                BufferGrp.alpha = 0;
                BufferGrp.interactable = false;
                BufferGrp.blocksRaycasts = false;
            }
        });

        GemGrpToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                MyLog.DebugLog("gemgroup", MyLog.LogColor.blue);

                GA_Ctrl.StoreGem();
                BuyCoinGrp.alpha = 0;
                BuyCoinGrp.interactable = false;
                BuyCoinGrp.blocksRaycasts = false;

                BuyGemGrp.alpha = 1f;
                BuyGemGrp.interactable = true;
                BuyGemGrp.blocksRaycasts = true;
                // Only the gem tab also resets its scale, undoing any scale left by its list
                // animation.
                BuyGemGrp.transform.localScale = Vector3.one;

                BufferGrp.alpha = 0;
                BufferGrp.interactable = false;
                BufferGrp.blocksRaycasts = false;
            }
        });

        BufferToggle.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                MyLog.DebugLog("BufferGroup", MyLog.LogColor.blue);

                // The buffer tab sends the same StoreGem analytics call as the gem tab.
                GA_Ctrl.StoreGem();

                BuyCoinGrp.alpha = 0;
                BuyCoinGrp.interactable = false;
                BuyCoinGrp.blocksRaycasts = false;

                BuyGemGrp.alpha = 0;
                BuyGemGrp.interactable = false;
                BuyGemGrp.blocksRaycasts = false;

                BufferGrp.alpha = 1f;
                BufferGrp.interactable = true;
                BufferGrp.blocksRaycasts = true;
            }
        });

        // The coroutine is stopped by name before it starts, so only one countdown runs. Stopping
        // by name works only because it is started with the string overload.
        Instance.StopCoroutine("coolDownRotine");
        Instance.StartCoroutine("coolDownRotine");
        // Sets the initial button states and coolDown before the coroutine's first tick.
        Instance.checkTime();

        if (LocalMoney.instance != null)
        {
            if (LocalMoney.instance.isLocalMoney)
            {
                LocalMoney.instance.Refresh(buyShowInfoList);
            }
        }

        // UIShow and then UIHide, both with false as the last argument. This leaves the panel at
        // alpha 0 and non-interactive until Show is called.
        MonoSingleton<UITweenTool>.Instance.UIShow(Instance.transform, () => MonoSingleton<UITweenTool>.Instance.playAnimation(Instance.BuyGemGrp.gameObject.GetComponent<Animation>(), "bao_shi_lie_biao", null, 1f), false);
        Instance.CanvasGrp.interactable = true;
        Instance.CanvasGrp.blocksRaycasts = true;
        Instance.coinRect.anchoredPosition = Instance.initPos;
        Instance.gemRect.anchoredPosition = Instance.initPos;
        Instance.bufferRect.anchoredPosition = Instance.initPos;

        MonoSingleton<UITweenTool>.Instance.UIHide(Instance.transform, () => Instance.CanvasGrp.alpha = 0, false);

        Instance.CanvasGrp.blocksRaycasts = false;
        Instance.CanvasGrp.interactable = false;
    }

    /// <summary>
    /// panelId 1 plays the gem list animation and 0 the coin list animation. Any other value skips
    /// the animation but still fades the panel in. Hide is pushed onto the Android back stack so
    /// the back key closes the panel.
    /// </summary>
    public static void Show(int panelId = 0)
    {
        switch (panelId)
        {
            case 1:
                MonoSingleton<UITweenTool>.Instance.UIShow(Instance.transform, () => MonoSingleton<UITweenTool>.Instance.playAnimation(Instance.BuyGemGrp.gameObject.GetComponent<Animation>(), "bao_shi_lie_biao", null, 1f), true);

                break;
            case 0:
                MonoSingleton<UITweenTool>.Instance.UIShow(Instance.transform, () => MonoSingleton<UITweenTool>.Instance.playAnimation(Instance.BuyCoinGrp.gameObject.GetComponent<Animation>(), "jin_bi_lie_biao", null, 1f), true);

                break;

        }

        Instance.CanvasGrp.DOFade(1, 0.3f);
        Instance.CanvasGrp.interactable = true;
        Instance.CanvasGrp.blocksRaycasts = true;

        AndroidBack.instance.PushBackStack(Instance.CanvasGrp, Hide);

        Instance.coinRect.anchoredPosition = Instance.initPos;
        Instance.gemRect.anchoredPosition = Instance.initPos;
        Instance.bufferRect.anchoredPosition = Instance.initPos;
    }

    /// <summary>
    /// Clicks are blocked at once, while alpha drops to zero only in the tween callback. The gift
    /// popup is delayed 0.2 s after that callback.
    /// </summary>
    public static void Hide()
    {
        MonoSingleton<UITweenTool>.Instance.UIHide(Instance.transform, () =>
        {
            Instance.CanvasGrp.alpha = 0;
            if (!isHaveShowGift)
            {
                Instance.Invoke("ShowGift", 0.2f);
            }
        }, true);

        Instance.CanvasGrp.blocksRaycasts = false;
        Instance.CanvasGrp.interactable = false;
    }

    void ShowGift()
    {
        GiftPackageCtrl.Show();
    }

    /// <summary>
    /// Stores the current Unix time in seconds as the start of the cooldown, then re-runs
    /// checkTime, which locks the free buttons for totalTimer seconds.
    /// </summary>
    public void resetTime()
    {
        System.TimeSpan nowTken = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0));

        GlobalPersistanceData.Instance.videoCoinTime = System.Convert.ToInt64(nowTken.TotalSeconds);

        Instance.checkTime();
    }

    /// <summary>
    /// Example: stored time 1000, now 1100. Elapsed is 100, which is under 300, so coolDown becomes
    /// 200 and the labels read "3:20". Seconds are not zero-padded, so 185 shows as "3:5". When at
    /// least 300 seconds have passed, the buttons take the ad flags and the labels read "Free".
    /// </summary>
    void checkTime()
    {
        System.TimeSpan nowTken = (System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0));

        if (nowTken.TotalSeconds - GlobalPersistanceData.Instance.videoCoinTime >= totalTimer)
        {
            CoinTier1BTN.interactable = canCoinShow;
            CoinTier1_1BTN.interactable = canCoinShow;
            coinVideoText.text = "Free";

            GemTier1BTN.interactable = canGemShow;
            GemTier1_1BTN.interactable = canGemShow;
            GemVideoText.text = "Free";

            watchAdBt.interactable = canGemShow;
            watchAdTxt.text = string.Empty;
        }
        else
        {
            CoinTier1BTN.interactable = false;
            CoinTier1_1BTN.interactable = false;

            GemTier1BTN.interactable = false;

            watchAdBt.interactable = false;

            GemTier1_1BTN.interactable = false;
            // The cast drops the fractional seconds, so the remaining time is counted in whole
            // seconds.
            coolDown = totalTimer - (int)(nowTken.TotalSeconds - GlobalPersistanceData.Instance.videoCoinTime);
            GemVideoText.text = (coolDown / 60).ToString() + ":" + (coolDown % 60);
            coinVideoText.text = (coolDown / 60).ToString() + ":" + (coolDown % 60);
            watchAdTxt.text = (coolDown / 60).ToString() + ":" + (coolDown % 60);

            canCoolDown = true;
        }
    }

    /// <summary>
    /// While canCoolDown is set, it ticks once per second. When it reaches zero it unlocks the free
    /// buttons with the current flags and clears canCoolDown. Otherwise it yields every frame and
    /// waits for checkTime to start a new countdown.
    /// </summary>
    IEnumerator coolDownRotine()
    {
        while (true)
        {
            if (canCoolDown == true)
            {
                if (coolDown > 0)
                {
                    coolDown--;

                    GemVideoText.text = (coolDown / 60).ToString() + ":" + (coolDown % 60);
                    coinVideoText.text = (coolDown / 60).ToString() + ":" + (coolDown % 60);
                    watchAdTxt.text = (coolDown / 60).ToString() + ":" + (coolDown % 60);
                }
                else
                {
                    CoinTier1BTN.interactable = canCoinShow;
                    CoinTier1_1BTN.interactable = canCoinShow;
                    coinVideoText.text = "Free";

                    GemTier1BTN.interactable = canGemShow;

                    watchAdBt.interactable = canGemShow;

                    GemTier1_1BTN.interactable = canGemShow;

                    GemVideoText.text = "Free";
                    watchAdTxt.text = string.Empty;

                    canCoolDown = false;
                }

                // The one-second wait runs after both branches, so the unlock branch also pauses
                // one second before the loop checks canCoolDown again.
                yield return waitSeconds;
            }
            else
            {
                yield return null;
            }
        }
    }
}
