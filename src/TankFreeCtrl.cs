/*
 * Shows a purchase offer for the tank last tried for free while TankFreeManager reports
 * isShowMain. Update counts down 3600 seconds from the manager's startTiming, and at zero it hides
 * the panel and the open button and clears the manager's flag. Opening the panel rebuilds its
 * button listeners, fills in the reward amounts and the localized price, and replaces the
 * manager's static purchase callback with one that grants the tank and rewards.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TankFreeCtrl : MonoBehaviour
{
    public Button openBt;
    public CanvasGroup freePlayGroup;
    public GameObject demoParticalObj;
    public Button freeBuyBt;
    public Button freeNoBuyBt;
    public Text lastPriceTxt, nowPriceTxt, unitPriceTxt, coinCountTxt, gemCountTxt;
    public Image tankImg;

    public Text timingTxt;
    int timming;
    void Start()
    {
        // The open button starts hidden, and this class only ever hides it.
        openBt.gameObject.SetActive(false);

        openBt.onClick.AddListener(ShowFreePlay);

        HideFreePLay();

    }

    void Update()
    {
        if (Singleton<TankFreeManager>.Instance.isShowMain)
        {
            timming = 3600 - (int)Singleton<TjTools>.Instance.GetSeconds(Singleton<TankFreeManager>.Instance.startTiming, DateTime.Now);
            // Seconds are not zero-padded, so 125 seconds left shows as 2:5.
            timingTxt.text = string.Format("{0}:{1}", timming / 60, timming % 60);
            if (timming <= 0)
            {
                //时间结束
                HideFreePLay();
                openBt.gameObject.SetActive(false);
                Singleton<TankFreeManager>.Instance.SetIsShowMain(false);
            }
        }
    }

    void ShowFreePlay()
    {
        freePlayGroup.alpha = 1;
        freePlayGroup.interactable = true;
        freePlayGroup.blocksRaycasts = true;
        demoParticalObj.SetActive(true);

        // Listeners are cleared first so that repeated opens do not stack purchase requests.
        freeBuyBt.onClick.RemoveAllListeners();
        gemCountTxt.text = Singleton<TankFreeManager>.Instance.GetMainDemoInfo().rewardGemCount.ToString();
        coinCountTxt.text = Singleton<TankFreeManager>.Instance.GetMainDemoInfo().rewardCoinCount.ToString();
        freeBuyBt.onClick.AddListener(() =>
        {
            IAP_Ad.RequestBuy(Singleton<TankFreeManager>.Instance.GetMainDemoInfo().goodId);
        });

        freeNoBuyBt.onClick.RemoveAllListeners();
        freeNoBuyBt.onClick.AddListener(HideFreePLay);

        //购买成功发放
        TankFreeManager.tanFreeBuySuccessEvent = null;
        // The tank id is captured now, so the reward grants the tank offered when the panel
        // opened. The static callback is cleared and replaced on each open.
        int tankId = Singleton<TankFreeManager>.Instance.mainDemoTankId;
        TankFreeManager.tanFreeBuySuccessEvent += () =>
        {
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.UnLock, RewardGood.tankSkin, tankId,
             () =>
            {
                openBt.gameObject.SetActive(false);
                HideFreePLay();
                Singleton<TankFreeManager>.Instance.isShowStart = false;

                // Coin and gem amounts are read again when the reward closes, using whatever
                // mainDemoTankId is at that time.
                GlobalPersistanceData.AddCoin(Singleton<TankFreeManager>.Instance.GetMainDemoInfo().rewardCoinCount);
                GlobalPersistanceData.AddGem(Singleton<TankFreeManager>.Instance.GetMainDemoInfo().rewardGemCount);

            });

            Singleton<TankFreeManager>.Instance.SetIsShowMain(false);


        };
        tankImg.sprite = SimpleLoader.LoadTankIcon(Singleton<TankFreeManager>.Instance.mainDemoTankId.ToString());

        UPdateLocalMoney();
    }


    void UPdateLocalMoney()
    {
        // Expects the price text to be a unit and an amount separated by one space. lastPriceTxt
        // shows twice the amount, so an amount of 2.99 gives 5.98.
        string[] strs = Singleton<TankFreeManager>.Instance.GetCurrentMainPriceTxt().text.Split(' ');
        unitPriceTxt.text = strs[0];
        nowPriceTxt.text = strs[1];
        lastPriceTxt.text = (float.Parse(strs[1]) * 2).ToString();
    }

    void HideFreePLay()
    {
        freePlayGroup.alpha = 0;
        freePlayGroup.interactable = false;
        freePlayGroup.blocksRaycasts = false;
        demoParticalObj.SetActive(false);
    }
}
