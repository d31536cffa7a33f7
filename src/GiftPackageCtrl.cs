using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gift package offered when the shop closes, at most once a day: the day's package since the
/// first start (day 1 the FirstDay row's, days 2 to 5 the unpaid AnotherDay row's, later days as
/// day 5) with its coins, gems, tank and price. Buy asks the store for the package's gift product;
/// only a paid one grants the package. playCount counts the rounds finished. The popup hides
/// itself on start; the calls are static.
/// </summary>
public class GiftPackageCtrl : MonoBehaviour
{
    public static bool isShowTodayGiftPackage;
    public static int playCount;

    public Text coinTxt, gemTxt, tankTxt, priceTxt;
    public Button buyBt, closeBt;

    CanvasGroup canvasGroup;
    GiftPackageConfigure package;

    void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        buyBt.onClick.AddListener(() => IAP_Ad.RequestBuy(GetProductId(package)));
        closeBt.onClick.AddListener(() => SetShow(false));
        SetShow(false);
    }

    void SetShow(bool show)
    {
        canvasGroup.alpha = show ? 1 : 0;
        canvasGroup.interactable = show;
        canvasGroup.blocksRaycasts = show;
    }

    public static void Show()
    {
        if (isShowTodayGiftPackage)
        {
            return;
        }
        isShowTodayGiftPackage = true;
        ES2.Save<bool>(true, "isShowTodayGiftPackage");
        GiftPackageCtrl ctrl = FindObjectOfType<GiftPackageCtrl>();
        string id = GetTodayPackageId();
        ctrl.package = Array.Find(MyInfoData.gameData._GiftPackageConfigure, r => r.ID == id);
        ctrl.coinTxt.text = ctrl.package.Coin;
        ctrl.gemTxt.text = ctrl.package.Gem;
        ctrl.tankTxt.text = ctrl.package.Tank;
        ctrl.tankTxt.gameObject.SetActive(ctrl.package.Tank != "0");
        ctrl.priceTxt.text = ctrl.package.Value;
        ctrl.SetShow(true);
    }

    static string GetTodayPackageId()
    {
        int day = (DateTime.Today - MonoSingleton<SubscriptionCtrl>.Instance.firstOpenGameTime.Date).Days + 1;
        if (day == 1)
        {
            return MyInfoData.gameData._GiftPackageFirstDayConfigure[0].ID_Day1;
        }
        GiftPackageAnotherDayConfigure row = Array.Find(MyInfoData.gameData._GiftPackageAnotherDayConfigure, r => r.Pay == "0");
        switch (day)
        {
            case 2:
                return row.ID_Day2;
            case 3:
                return row.ID_Day3;
            case 4:
                return row.ID_Day4;
            default:
                return row.ID_Day5;
        }
    }

    /// <summary>
    /// The package's gift product: commodity21 on for IDs 1 on, past the demo gifts' commodity19
    /// and commodity20.
    /// </summary>
    static string GetProductId(GiftPackageConfigure package)
    {
        return "commodity" + (20 + int.Parse(package.ID));
    }

    public static GiftPackageConfigure GetPackageByProduct(string productId)
    {
        return Array.Find(MyInfoData.gameData._GiftPackageConfigure, r => GetProductId(r) == productId);
    }

    /// <summary>
    /// A paid package: its coins, gems and tank (none for "0") on the reward panel, which grants them.
    /// </summary>
    public static void Grant(GiftPackageConfigure package)
    {
        List<RewardInfo> rewards = new List<RewardInfo>
        {
            new RewardInfo(RewardType.Gift, RewardGood.coin, int.Parse(package.Coin)),
            new RewardInfo(RewardType.Gift, RewardGood.gem, int.Parse(package.Gem))
        };
        if (package.Tank != "0")
        {
            rewards.Add(new RewardInfo(RewardType.Gift, RewardGood.tankSkin, int.Parse(package.Tank)));
        }
        MonoSingleton<RewardManager>.Instance.ShowReward(rewards.ToArray());
    }
}
