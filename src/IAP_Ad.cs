using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

/// <summary>
/// The game's door to purchases and ads.
/// Purchases: RequestBuy hands the product to Purchaser; Purchaser calls BuySuccess only for a
/// purchase the store reports paid, and only then is the product granted. BuyFailed grants nothing.
/// Ads: ShowAD plays a rewarded video through HwAdsCtrl and, when it was watched to the end, gives
/// the callback's reward; with no video ready GameEvent.eventNoadOnPlaying shows the waiting panel,
/// which retries once one is ready. IsVideoADPlayable follows the videos loading and being played.
/// </summary>
public static class IAP_Ad
{
    public static ReactiveProperty<bool> IsVideoADPlayable = new ReactiveProperty<bool>(false);
    public static Action<string> OnAdLoaded = adUnit => SetIsVideoADPlayable(true);

    public static string IsFirstDiedNewuserKey = "IsFirstDiedNewuser";
    /// <summary>
    /// Whether the round just over was a new player's first death.
    /// </summary>
    public static bool IsFirstDiedNewuser;

    #region purchases
    /// <summary>
    /// Uses of the double card each buffer product gives.
    /// </summary>
    static readonly Dictionary<string, RewardGood> bufferProducts = new Dictionary<string, RewardGood>
    {
        { "commodity1001", RewardGood.expBufferDouble }, { "commodity1002", RewardGood.coinBufferDouble }, { "commodity1003", RewardGood.gemBufferDouble }
    };
    const int bufferProductUses = 10;

    public static void RequestBuy(string productId)
    {
        if (Purchaser.Instance == null)
        {
            Debug.Log("RequestBuy " + productId + ": the store is not ready");
            return;
        }
        Purchaser.Instance.BuyProductID(productId);
    }

    /// <summary>
    /// Grants a paid product: coins, gems, booster cards, no ads, the subscription, a gift package
    /// (GiftPackageCtrl), or a tank gift pack, whose grant the screen that offered it has registered
    /// in TankFreeManager.
    /// </summary>
    public static void BuySuccess(string productId)
    {
        Debug.Log("BuySuccess " + productId);
        Purchaser.ProductItem product = Purchaser.Instance.productItems.Find(p => p.id == productId);
        if (product.type == "coin")
        {
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Shop, RewardGood.coin, product.value);
        }
        else if (product.type == "dimon")
        {
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Shop, RewardGood.gem, product.value);
        }
        else if (bufferProducts.ContainsKey(productId))
        {
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Shop, bufferProducts[productId], bufferProductUses);
        }
        else if (productId == "commodity18")
        {
            AdMgr.Instance.ResumeNoAd(true);
        }
        else if (productId == "commodity20001")
        {
            GameEvent.eventSubcrib.Invoke(2);
        }
        else if (GiftPackageCtrl.GetPackageByProduct(productId) != null)
        {
            GiftPackageCtrl.Grant(GiftPackageCtrl.GetPackageByProduct(productId));
        }
        else if (TankFreeManager.tanFreeBuySuccessEvent != null)
        {
            TankFreeManager.tanFreeBuySuccessEvent();
        }
    }

    public static void BuyFailed(string productId)
    {
        Debug.Log("BuyFailed " + productId);
    }
    #endregion

    #region ads
    public static void SetIsVideoADPlayable(bool playable)
    {
        IsVideoADPlayable.Value = playable;
    }

    /// <summary>
    /// Whether the video for the given slot (GameAnalysticCtrl.videoId numbering) can be shown.
    /// </summary>
    public static bool GetIsVideoADPlayable(int slot)
    {
        return IsVideoADPlayable.Value;
    }

    /// <summary>
    /// The shown video is used up until the next one loads.
    /// </summary>
    public static void OnAdPlayed()
    {
        SetIsVideoADPlayable(false);
    }

    /// <summary>
    /// onShow runs as the video starts.
    /// </summary>
    public static void ShowAD(AdCallback callback, Action onShow = null)
    {
        if (!HwAdsCtrl.IsRewardedVideoAvailable())
        {
            GameEvent.eventNoadOnPlaying.Invoke(() => ShowAD(callback, onShow));
            return;
        }
        if (onShow != null)
        {
            onShow();
        }
        HwAdsCtrl.ShowRewardedVideo(complete =>
        {
            if (complete)
            {
                callback.OnSuccess();
            }
            else
            {
                callback.OnFailed();
            }
        });
    }

    public static void ShowInterAd()
    {
        InterChangeToVedio.Instace.ShowInter();
    }
    #endregion

    #region ad callbacks
    /// <summary>
    /// What a watched video gives.
    /// </summary>
    public abstract class AdCallback
    {
        public abstract void OnSuccess();

        public virtual void OnFailed()
        {
        }
    }

    /// <summary>
    /// Gives nothing itself: the caller's actions do.
    /// </summary>
    public class AdCallBackCommon : AdCallback
    {
        Action onSuccess;
        Action onFailed;

        public AdCallBackCommon(Action onSuccess, Action onFailed = null)
        {
            this.onSuccess = onSuccess;
            this.onFailed = onFailed;
        }

        public override void OnSuccess()
        {
            if (onSuccess != null)
            {
                onSuccess();
            }
        }

        public override void OnFailed()
        {
            if (onFailed != null)
            {
                onFailed();
            }
        }
    }

    /// <summary>
    /// One use of a booster card, shown on the reward panel, which grants it.
    /// </summary>
    public class AdCallBackBuffer : AdCallback
    {
        RewardGood good;
        Action onDone;

        public AdCallBackBuffer(RewardGood good, Action onDone = null)
        {
            this.good = good;
            this.onDone = onDone;
        }

        public override void OnSuccess()
        {
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, good, 1, onDone);
        }
    }

    /// <summary>
    /// The coins again (the round's coins doubled, or a fixed amount), shown on the reward panel,
    /// which grants them; with 0 coins only onDone runs.
    /// </summary>
    public class AdCallbackDoubleCoin : AdCallback
    {
        int coins;
        Action onDone;

        public AdCallbackDoubleCoin(int coins, Action onDone = null)
        {
            this.coins = coins;
            this.onDone = onDone;
        }

        public override void OnSuccess()
        {
            if (coins > 0)
            {
                MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, RewardGood.coin, coins, onDone);
            }
            else if (onDone != null)
            {
                onDone();
            }
        }
    }

    /// <summary>
    /// Gems, added at once; with 0 gems the caller's action gives them. The source is reported.
    /// </summary>
    public class AdCallbackGem : AdCallback
    {
        int gems;
        string source;
        Action onDone;

        public AdCallbackGem(int gems, string source, Action onDone = null)
        {
            this.gems = gems;
            this.source = source;
            this.onDone = onDone;
        }

        public AdCallbackGem(int gems, FInish_AD_SourceType source, Action onDone = null) : this(gems, source.ToString(), onDone)
        {
        }

        public override void OnSuccess()
        {
            AnalyticsCtrl.PostEvent("Ad", "FinishAD", source);
            if (gems > 0)
            {
                GlobalPersistanceData.AddGem(gems);
            }
            if (onDone != null)
            {
                onDone();
            }
        }
    }

    /// <summary>
    /// A revive: the round goes on with the player's tank rebuilt.
    /// </summary>
    public class AdCallbackRevive : AdCallback
    {
        ReviveType reviveType;

        public AdCallbackRevive(ReviveType reviveType)
        {
            this.reviveType = reviveType;
        }

        public override void OnSuccess()
        {
            GlobalPersistanceData.Instance.reviveVideo = ReviveType.normal;
            GameOverUIController.reviveTimes++;
            Singleton<GameAnalysticCtrl>.Instance.isRevive = true;
            GameEvent.evtGameOver.Invoke(GameOverOperationType.revive);
        }

        public override void OnFailed()
        {
            GlobalPersistanceData.Instance.reviveVideo = reviveType;
        }
    }

    /// <summary>
    /// The tank unlocked, shown on the reward panel, which unlocks and selects it.
    /// </summary>
    public class AdCallbackTank : AdCallback
    {
        int tankId;

        public AdCallbackTank(int tankId)
        {
            this.tankId = tankId;
        }

        public override void OnSuccess()
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_SkinBuys(tankId, true);
            MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.UnLock, RewardGood.tankSkin, tankId);
        }
    }

    /// <summary>
    /// A free trial of the tank shown in the main menu: the menu's FreeCallBack marks the free play
    /// used, starts the trial (TankFreeManager), selects the tank and starts the mode clicked.
    /// onDone runs whether or not the video was watched to the end.
    /// </summary>
    public class AdCallbackFreeTank : AdCallback
    {
        int tankId;
        Action onDone;

        public AdCallbackFreeTank(int tankId, Action onDone = null)
        {
            this.tankId = tankId;
            this.onDone = onDone;
        }

        public override void OnSuccess()
        {
            if (MainMenuUICtrl.Instance != null && MainMenuUICtrl.Instance.SelectedTankIDView == tankId)
            {
                MainMenuUICtrl.Instance.FreeCallBack();
            }
            Done();
        }

        public override void OnFailed()
        {
            Done();
        }

        void Done()
        {
            if (onDone != null)
            {
                onDone();
            }
        }
    }
    #endregion
}
