/*
 * Drives the subscription panel: it restores a saved subscription state into a shared reactive
 * property and mirrors it onto SubscriptionCtrl.isSubcrib and the open button's visibility. It
 * fills the panel's localized texts whenever the panel is shown or local prices arrive. Buying
 * goes through IAP_Ad.RequestBuy with one fixed product id, and the subscribe event then grants
 * rewards and stores the new state. On each local-money event, store receipts are rescanned and
 * the state is reset to 2 or 0 from their autoRenewing flag, while the daily subscriber reward is
 * pushed on start when the flags allow it.
 */
using System;
using DG.Tweening;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SubscribCtrl : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Button showBt;
    public Button closeBt;
    public Button subscribBt;
    public Transform[] items;
    public Text tipTxt;
    public Text priceTxt;
    public GameObject particalObj;

    public Button privacyBt;
    public Button termsBt;
    public Text content1;
    public Text content2;

    const string sub1 = "<color=#FF0000FF>Weekly Diamond Membership offers：</color>" +
    "A 3-days FREE trail period. After this period, you will be charged $5.99 a week. We provided the following" +
    "features: 1. VIP avatar. 2. 75 gems & 1500 coins each day. 3. Two kinds of new tanks. 4. Double exp, coin" +
    " and jew per match. 5.  Ads removing.";

    const string sub2 = "<color=#FF0000FF>Subscription Notice：</color>" +
    "1. The iTunes Account is certified to be charged. 2. Be sure of turning off the auto-renew at least 24-hours before," +
    "or the renewal will beautomatically finished.Tips:Subscriptions may be managed by the user." +
    "Also, you can turn off the auto-renewal in the AccountSettings after purchase." +
    "After the free trial period, any portion unused will be forfeited when you purchases a subscription.";

    /// <summary>
    /// 0 means not subscribed, and 1 or 2 pick the reward tier used by ShowSubcribReward and
    /// OnSubscribSuccess. It is static so other code can read it, but Start creates a new instance.
    /// </summary>
    public static ReactiveProperty<int> subscribState;
    // Use this for initialization
    void Awake()
    {

    }

    void Start()
    {
        priceTxt.text = "$5.99";
        // Falls back to 0 and uses the same key that SetSubcribState writes, so a saved subscriber
        // starts already marked.
        subscribState = new ReactiveProperty<int>(Singleton<TjTools>.Instance.LoadES2("subscribState", 0));
        CheckSubscribeReceipt();
        // The receipt rescan reads Purchaser.m_StoreController, so it waits for the local-money
        // event instead of running here.
        GameEvent.eventLocalMoneySuccess.AddListener(CheckSubscribeReceiptAndorid);
        // A UniRx ReactiveProperty runs this callback at once with the current value and again on
        // each change, so the open button and isSubcrib follow every SetSubcribState call.
        subscribState.Subscribe(x =>
        {
            if (x == 0)
            {
                //未订阅
                SubscriptionCtrl.isSubcrib = false;
                showBt.gameObject.SetActive(true);
            }
            else
            {
                //已订阅
                showBt.gameObject.SetActive(false);
                SubscriptionCtrl.isSubcrib = true;
            }
        });
        // Any nonzero tier counts as subscribed.
        SubscriptionCtrl.isSubcrib = subscribState.Value != 0;

        privacyBt.onClick.AddListener(() =>
        {
        });
        termsBt.onClick.AddListener(() =>
        {
        });

        showBt.onClick.AddListener(Show);
        closeBt.onClick.AddListener(Hide);
        subscribBt.onClick.AddListener(() =>
        {
            // Both tiers are bought with this one product id. The branch of OnSubscribSuccess that
            // runs depends on the id that eventSubcrib later passes in.
            IAP_Ad.RequestBuy("commodity20001");
        });
        GameEvent.eventSubcrib.AddListener(OnSubscribSuccess);
        // UpdateShow runs here and on every Show, so the texts are refreshed when localized prices
        // arrive even while the panel is open.
        GameEvent.eventLocalMoneySuccess.AddListener(UpdateShow);
        // Registers priceTxt with its product id. tipTxt is later formatted from whatever priceTxt
        // holds at that moment, starting from the fixed string set above.
        BuyTokenUICtrl.buyShowInfoList.Add(new BuyShowInfo(priceTxt, "commodity20001"));
        // Has to come after subscribState is created, because ShowSubcribReward reads its value.
        ShowSubcribReward();
    }

    void UpdateShow()
    {
        // Removes real line breaks and literal backslash-n pairs from text 272, then passes a
        // colour open tag and a close tag as the two format arguments so the marked span is
        // highlighted.
        content1.text = string.Format(MainMenuUICtrl.getContentTxt("272").Replace("\n", string.Empty).Replace("\\n", string.Empty).Trim(), "<color=#F2FF00FF>", "</color>");

        // For English, traditional Chinese and Japanese, text 273 keeps its real line breaks and
        // only literal backslash-n pairs are removed. Other languages lose both.
        if (GlobalPersistanceData.GetCurrentLanguage() == Language.en || GlobalPersistanceData.GetCurrentLanguage() == Language.CNTrad ||
            GlobalPersistanceData.GetCurrentLanguage() == Language.Japanese)
        {
            content2.text = string.Format(MainMenuUICtrl.getContentTxt("273").Replace("\\n", string.Empty).Trim(), "<color=#F2FF00FF>", "</color>");
        }
        else
        {
            content2.text = string.Format(MainMenuUICtrl.getContentTxt("273").Replace("\n", string.Empty).Replace("\\n", string.Empty).Trim(), "<color=#F2FF00FF>", "</color>");
        }
        // items needs at least six entries, each with a Text on its first child. The 60 and 1200
        // below match the tier 2 daily gem and coin grants in ShowSubcribReward.
        items[0].GetChild(0).GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("199");
        items[1].GetChild(0).GetComponent<Text>().text = string.Format(MainMenuUICtrl.getContentTxt("200"), 60);
        items[2].GetChild(0).GetComponent<Text>().text = string.Format(MainMenuUICtrl.getContentTxt("201"), 1200);
        items[3].GetChild(0).GetComponent<Text>().text = string.Format(MainMenuUICtrl.getContentTxt("202"));
        items[4].GetChild(0).GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("203");
        items[5].GetChild(0).GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("204");

        tipTxt.text = string.Format(MainMenuUICtrl.getContentTxt("205"), priceTxt.text.Trim());

        // Picks the button label from text 206 or 234 and toggles the discount child. The children
        // named Text and discount must exist under subscribBt, because Find returns null
        // otherwise.
        if (AdMgr.isSubscribDiscount == 0)
        {
            subscribBt.transform.Find("Text").GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("206");
            subscribBt.transform.Find("discount").gameObject.SetActive(false);
        }
        else
        {
            subscribBt.transform.Find("Text").GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("234");
            subscribBt.transform.Find("discount").gameObject.SetActive(true);
        }
    }

    void ShowSubcribReward()
    {
        Debug.Log("订阅：" + subscribState.Value + "   " + InterChangeToVedio.Instace.isSecondDay);
        // Needs a subscriber, the isSecondDay flag and subIsShowToday still false.
        // SubscriptionCtrl.Init clears that flag, and both this method and OnSubscribSuccess set
        // it.
        if (subscribState.Value != 0 && InterChangeToVedio.Instace.isSecondDay && !SubscriptionCtrl.subIsShowToday)
        {
            SubscriptionCtrl.subIsShowToday = true;
            // Tier 1 pushes 50 gems and 1000 coins, and tier 2 pushes 60 gems and 1200 coins. Any
            // other value pushes nothing, but ShowReward still runs.
            switch (subscribState.Value)
            {
                case 1:
                    MonoSingleton<RewardManager>.Instance.PushRewards(RewardType.Subscrib, RewardGood.gem, 50);

                    MonoSingleton<RewardManager>.Instance.PushRewards(RewardType.Subscrib, RewardGood.coin, 1000);
                    break;
                case 2:

                    MonoSingleton<RewardManager>.Instance.PushRewards(RewardType.Subscrib, RewardGood.gem, 60);

                    MonoSingleton<RewardManager>.Instance.PushRewards(RewardType.Subscrib, RewardGood.coin, 1200);
                    break;
            }
            MonoSingleton<RewardManager>.Instance.ShowReward();
        }
    }

    void OnSubscribSuccess(int subscribId)
    {
        Singleton<GameAnalysticCtrl>.Instance.GA_Subscrb(true);
        // Set before granting, so a later ShowSubcribReward in this session does not also pay the
        // daily reward.
        SubscriptionCtrl.subIsShowToday = true;
        switch (subscribId)
        {
            case 1:
                // Tier 1 shows 1000 coins and 1000 gems at once and leaves the panel open.
                MonoSingleton<RewardManager>.Instance.ShowReward(new RewardInfo[] { new RewardInfo(RewardType.Subscrib, RewardGood.coin, 1000),
                    new RewardInfo(RewardType.Subscrib, RewardGood.gem, 1000) }, null);

                SetSubcribState(1); break;
            case 2:

                // Tier 2 shows two tank skins now, then queues through PushRewards the day's coins
                // and gems, three double buffers valued 30 each, and a head skin.
                MonoSingleton<RewardManager>.Instance.ShowReward(new RewardInfo[] {
                    new RewardInfo(RewardType.Subscrib, RewardGood.tankSkin, 6002),
                    new RewardInfo(RewardType.Subscrib, RewardGood.tankSkin, 5002) }, null);

                MonoSingleton<RewardManager>.Instance.PushRewards(new RewardInfo[] {
                    new RewardInfo(RewardType.Subscrib, RewardGood.coin, 1200),
                    new RewardInfo(RewardType.Subscrib, RewardGood.gem, 60) });
                MonoSingleton<RewardManager>.Instance.PushRewards(new RewardInfo[] {
                    new RewardInfo(RewardType.Subscrib, RewardGood.coinBufferDouble, 30),
                    new RewardInfo(RewardType.Subscrib, RewardGood.gemBufferDouble, 30),
                    new RewardInfo(RewardType.Subscrib, RewardGood.expBufferDouble, 30) });
                MonoSingleton<RewardManager>.Instance.PushRewards(RewardType.Subscrib, RewardGood.headSkin, 10005);
                Hide();
                // The state is stored last, and the reactive callback then hides the open button.
                // Ids other than 1 or 2 leave the state unchanged.
                SetSubcribState(2);
                break;
        }
    }

    void SetSubcribState(int value)
    {
        // Setting the value fires the callback from Start before the value is saved under the key
        // that Start loads.
        subscribState.Value = value;
        ES2.Save(subscribState.Value, "subscribState");
    }

    /// <summary>
    /// Any product with a receipt whose autoRenewing parses true marks tier 2. Otherwise the state
    /// is forced to 0, which also clears a stored tier 1. bool.Parse accepts only true or false in
    /// any letter case.
    /// </summary>
    public void CheckSubscribeReceiptAndorid()
    {
        bool isSubscrib = false;
        foreach (var product in Purchaser.m_StoreController.products.all)
        {
            if (product.hasReceipt)
            {
                Debug.Log("recepit all:" + product.receipt);
                GooglePurchaseData receipt = new GooglePurchaseData(product.receipt);
                Debug.Log("recepit autoRenewing:" + receipt.json.autoRenewing);
                if (bool.Parse(receipt.json.autoRenewing)) isSubscrib = true;
            }
        }
        if (isSubscrib)
        {
            SetSubcribState(2);
        }
        else
        {
            SetSubcribState(0);
        }
    }

    public void CheckSubscribeReceipt()
    {
    }



    /// <summary>
    /// Makes the panel visible and clickable, refreshes its texts and registers Hide on the Android
    /// back stack so the back key closes it.
    /// </summary>
    public void Show()
    {
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("sa");
        MonoSingleton<UITweenTool>.Instance.UIShow(canvasGroup.transform, null, true);
        particalObj.SetActive(true);
        TestScroll.isMove = true;
        UpdateShow();
        // Scale and alpha are forced to their visible values right after the tween call.
        transform.localScale = Vector3.one;
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        AndroidBack.instance.PushBackStack(canvasGroup, Hide);
    }

    /// <summary>
    /// Alpha fades to 0 over 0.3 seconds, but input is turned off at once, so clicks stop before
    /// the fade ends.
    /// </summary>
    void Hide()
    {
        MonoSingleton<UITweenTool>.Instance.UIHide(canvasGroup.transform, null, true);
        particalObj.SetActive(false);
        canvasGroup.DOFade(0, 0.3f);
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;

    }

    void OnDestroy()
    {
        // Removes the three listeners that Start added to GameEvent, so a destroyed panel gets no
        // more callbacks from them.
        GameEvent.eventSubcrib.RemoveListener(OnSubscribSuccess);
        GameEvent.eventLocalMoneySuccess.RemoveListener(UpdateShow);
        GameEvent.eventLocalMoneySuccess.RemoveListener(CheckSubscribeReceiptAndorid);
    }
}
