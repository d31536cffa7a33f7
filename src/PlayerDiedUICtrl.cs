/*
 * Runs the death screen using two canvas groups: C1 is the revive offer with a countdown and C2
 * the results panel. After a 0.7s delay, and after any rate guide closes, it subscribes to
 * rewarded-video availability. If a video is playable and GameCtrl still allows a revive, it shows
 * C1 and starts the countdown; otherwise it shows an interstitial and switches to C2. Each path
 * first checks IsShowInterAd, so the button, subscription and countdown show the interstitial at
 * most once. The IsReviveClicked and IsContinueClicked flags stop the countdown and later
 * availability changes from overriding a choice the player already made.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using System;
using DG.Tweening;
using UniRx;

public class PlayerDiedUICtrl : MonoBehaviour {

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static methods dereference it without checks.
    /// </summary>
    public static PlayerDiedUICtrl Instance;
  
    public Image ReviveTimeSprite;
    public Button ReviveBTN;
    public Button ReviveBTN_Circle;
    public Button ClickToContinueBTN;
    public Image Heart;
    public Text KillCountText;
    public Text KillCoinCountText;
    public int KillCointCount;
    public Text PlayerWhoKillMe;
    public Button RestartBTN;
    public Button WatchVideoBTN;
    public Button gotoMainUIBTN;

    public Text KillCoinCountText2;
    public Text CoinCountX2;
    public Text KillCountText2;
    public Image MVP;
    public Image myTankIcon;
    public CanvasGroup C1;
    public CanvasGroup C2;
    /// <summary>
    /// ReviveTime is the full countdown and reviveTime the remainder; fill is their ratio, e.g. 7.5
    /// of 10 gives 0.75.
    /// </summary>
    public float ReviveTime = 10f;
    private float reviveTime = 10f;
    bool IsReviveClicked = false;
    bool IsContinueClicked = false;
    private bool IsShowInterAd = false;
    /// <summary>
    /// Static, so the value outlives this screen.
    /// </summary>
    public static int LastKillCount = 0;

    /// <summary>
    /// The player's ranking is appended to this base link when sharing.
    /// </summary>
    private string url = "http://share.game-site.example?rank=";
    public Button ShareBtn;

    [Header("Ani")]
    public RectTransform rect;
    public RectTransform CoinStartPos;
    public RectTransform CoinEndPos;
    public Image adImg;
    public Sprite DiamondSprit;
    public Sprite CoinSprit;

    public RectTransform Prefab;

    // Use this for initialization
    void Awake ()
    {
        Instance = this;
        // Stays hidden until the first availability subscription shows it.
        WatchVideoBTN.gameObject.SetActive(false);

        StartCoroutine(waitInit());
	}

    public void DestoryUI()
    {
        Destroy(gameObject);
    }

	// Use this for initialization
    void Start ()
    {
        // Marking the click stops the countdown from switching to results; disabling the button
        // blocks a second ad request.
        ReviveBTN.onClick.AddListener(() =>
        {
            IsReviveClicked = true;
            GA_Ctrl.ScreenReviveClick();
            ReviveBTN.interactable = false;
            IAP_Ad.ShowAD(new IAP_Ad.AdCallbackRevive(ReviveType.none),null);
            GameCanvasGroupCtrl.instance.Show();
        });

          // Same flow as ReviveBTN for the circular variant.
          ReviveBTN_Circle.onClick.AddListener(() =>
        {
            IsReviveClicked = true;
            GA_Ctrl.ScreenReviveClick();
            ReviveBTN_Circle.interactable = false;
            IAP_Ad.ShowAD(new IAP_Ad.AdCallbackRevive(ReviveType.none),null);
            GameCanvasGroupCtrl.instance.Show();
        });

        // Skips the revive: shows the interstitial unless one was shown, swaps to the results
        // panel and reports video availability.
        ClickToContinueBTN.onClick.AddListener(() =>
        {
            IsContinueClicked = true;
            if (!IsShowInterAd)
            {
                IsShowInterAd = true;
                IAP_Ad.ShowInterAd();
                Debug.Log("show in click btn");
            }
            GA_Ctrl.ScreenContinueclick();
            C1.alpha = 0;
            C1.interactable = false;
            C1.blocksRaycasts = false;

            C2.alpha = 1;
            C2.interactable = true;
            C2.blocksRaycasts = true;

            if (IAP_Ad.IsVideoADPlayable.Value)
            {
                GA_Ctrl.SettlementScreeneviveloaded(true);
            }
            else
            {
                GA_Ctrl.SettlementScreeneviveloaded(false);
            }

            MVPInit();
            HeartAnimPlay(false);

        }
            );

        // Shows the doubled amount right away (15 becomes 30) while the ad callback gets the base
        // count.
        WatchVideoBTN.onClick.AddListener(()=>
        {
            GA_Ctrl.SettlementDoubleCoinClick();
            IAP_Ad.ShowAD(new IAP_Ad.AdCallbackDoubleCoin(KillCointCount,null), null);
            WatchVideoBTN.interactable = false;
            KillCoinCountText2.text = (KillCointCount * 2).ToString();
        });

        // Restores menu music at the saved volume before raising the game-over event.
        gotoMainUIBTN.onClick.AddListener(()=>
        {
            MonoSingleton<AudioController>.Instance.BGMPlay(AudioName.mainmenu,GlobalPersistanceData.Instance.SFXVolume);
            GameEvent.evtGameOver.Invoke(GameOverOperationType.gotoMainUI);
             
        });

        RestartBTN.onClick.AddListener(()=>
        {
            RestartBTN.interactable = false;
            GameEvent.evtGameOver.Invoke(GameOverOperationType.restart);
            GameCanvasGroupCtrl.instance.Show();

        });

        ShareBtn.onClick.AddListener(()=>
        {
            GA_Ctrl.ShareCount(true);
            ShareBtnClick();
        });
    }

    /// <summary>
    /// While a rate guide is up, both panels are hidden (state 3), and it is polled every 0.1s
    /// until it closes.
    /// </summary>
    IEnumerator waitInit()
    {
         yield return new WaitForSeconds(0.7f);
        if (RateGuid.IsRateGuidShow)
        {
            setUIState(3);
        }
        while (RateGuid.IsRateGuidShow)
        {
            yield return new WaitForSeconds(0.1f);
        }
        // Resets the countdown so the time spent waiting does not shorten it.
        reviveTime = ReviveTime;


        if (IAP_Ad.IsVideoADPlayable.Value)
        {
            GA_Ctrl.ScreenReviveloaded(true);
        }else
        {
            GA_Ctrl.ScreenReviveloaded(false);
        }
       


        // The null check skips destroyed buttons, since this subscription is never disposed.
        IAP_Ad.IsVideoADPlayable.Subscribe(x =>
        {
            if (WatchVideoBTN)
                WatchVideoBTN.gameObject.SetActive(x);

        });

        // Picks between the revive offer and results on every value it emits; the early returns
        // stop later values from changing the screen once a revive was clicked, an interstitial
        // shown or the panels destroyed.
        IAP_Ad.IsVideoADPlayable.Subscribe(x =>
        {
 
            if (IsReviveClicked)
            {
                return;
            }

            if(IsShowInterAd)
            {
                return;
            }

            if(C1 ==null || C2 ==null)
            {
                return;
            }

            if (x && GameCtrl.instance.canRevice)
            {
                // Clears the game's revive flag so the offer is made only once while it stays
                // false.
                GameCtrl.instance.canRevice = false;
                Debug.Log(" GameCtrl.instance.canRevice" + GameCtrl.instance.canRevice);
                reviveTime = ReviveTime;
                C1.alpha = 1;
                C1.interactable = true;
                C1.blocksRaycasts = true;
                C2.alpha = 0;
                C2.interactable = false;
                C2.blocksRaycasts = false;
                ReviveBTN.interactable = true;
                ReviveBTN_Circle.interactable = true;
                Debug.Log("show in fuhuo ye mian");
                HeartAnimPlay(true);
                StartCoroutine(updateRevive());
            }
            else
            {
                if (!IsShowInterAd)
                {
                    IAP_Ad.ShowInterAd();
                    IsShowInterAd = true;
                    Debug.Log("show in no shipin");
                }
                C1.alpha = 0;
                C1.interactable = false;
                C1.blocksRaycasts = false;
                C2.alpha = 1;
                C2.interactable = true;
                C2.blocksRaycasts = true;

                MVPInit();
                HeartAnimPlay(false);
            }
            // Runs on both branches that get past the guards.
            GameCanvasGroupCtrl.instance.Hide();
        });

    }

    /// <summary>
    /// Needs a live Instance: records the kill count, credits the coins at once and fills both
    /// panels, e.g. 15 coins shows "+30" in the doubled field.
    /// </summary>
    public static void SetKillCountRewardCount(int killCount, int RewardCount,string PlayerKillMe)
    {
        LastKillCount = killCount;

        GlobalPersistanceData.AddCoin(RewardCount);

        Instance.KillCointCount = RewardCount;
        Instance.KillCountText.text = killCount.ToString();
        Instance.KillCoinCountText.text = RewardCount.ToString();

        Instance.KillCoinCountText2.text = RewardCount.ToString();
        Instance.CoinCountX2.text = "+" +(RewardCount*2).ToString();

        Instance.KillCoinCountText2.text = RewardCount.ToString();
        Instance.KillCountText2.text = killCount.ToString();

        Instance.PlayerWhoKillMe.text = PlayerKillMe;

    }

    // Update is called once per frame
    void Update ()
    {
	}
    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// true loops a yoyo scale to 1.4 every 0.7s forever; false kills the heart's tweens without
    /// completing them, leaving its current scale.
    /// </summary>
    void HeartAnimPlay(bool isPlay)
    {
        if(isPlay)
        {
            Heart.rectTransform.DOScale(1.4f, 0.7f).SetLoops(-1, LoopType.Yoyo);
        }else
        {
            Heart.rectTransform.DOKill(false);
        }
       
    }

    /// <summary>
    /// Waits a frame, then subtracts each frame's delta from 10s, so after 2.5s the fill reads
    /// 0.75. At zero, unless revive or continue was clicked, it reports, shows the interstitial if
    /// none was shown and switches to results.
    /// </summary>
    IEnumerator updateRevive()
    {
       

        yield return null;
        while (reviveTime > 0)
        {
            reviveTime -= Time.deltaTime;
            ReviveTimeSprite.fillAmount = reviveTime / ReviveTime;
            if (reviveTime <= 0)
            {
                break;
            }
            yield return null;
        }

        Debug.Log(IsReviveClicked + "IsReviveClicked");
        if (!IsReviveClicked && !IsContinueClicked)
        {

            GA_Ctrl.Settlementcontinue();
            
          
            if (!IsShowInterAd)
            {
                IAP_Ad.ShowInterAd();
                IsShowInterAd = true;
                Debug.Log("show in fuhuo chao shi");
            }

            Debug.Log("show in fuhuo ye mian tiao zhuan");
            C1.alpha = 0;
            C1.interactable = false;
            C1.blocksRaycasts = false;
            C2.alpha = 1;
            C2.interactable = true;
            C2.blocksRaycasts = true;
            MVPInit();
            HeartAnimPlay(false);
        }
    }

    /// <summary>
    /// 1 shows the revive panel, 2 shows results and fills MVP info, 3 hides both; other values
    /// change nothing.
    /// </summary>
    public void setUIState(int state)
    {
        switch (state)
        {
            case 1:
                C1.alpha = 1;
                C1.interactable = true;
                C1.blocksRaycasts = true;
                C2.alpha = 0;
                C2.interactable = false;
                C2.blocksRaycasts = false;
                break;
            case 2:
                C1.alpha = 0;
                C1.interactable = false;
                C1.blocksRaycasts = false;
                C2.alpha = 1;
                C2.interactable = true;
                C2.blocksRaycasts = true;
                MVPInit();
                break;
            case 3:
                C1.alpha = 0;
                C1.interactable = false;
                C1.blocksRaycasts = false;
                C2.alpha = 0;
                C2.interactable = false;
                C2.blocksRaycasts = false;
                break;


            default:
                break;
        }


    }

    /// <summary>
    /// Loads the tank icon from Resources at "TankICON/" plus the current tank ID, hiding the image
    /// when none is found; the MVP badge shows only for ranking 1.
    /// </summary>
    void MVPInit()
    {

        if(myTankIcon !=null)
        {
            Debug.Log("Mvpinit  11111" + GlobalPersistanceData.MyCurrentTankID);
            Sprite sp = Resources.Load<Sprite>("TankICON/" + GlobalPersistanceData.MyCurrentTankID);

            if (sp != null)
            {
                myTankIcon.enabled = true;
                Debug.Log("Mvpinit  222222");
                myTankIcon.sprite = sp;
            }
            else
            {
                myTankIcon.enabled = false;
                Debug.Log("Mvpinit  3333" );
            }
        }
        
        Debug.Log("Mvpinit  444");
        if (ChartCtrl.MyRanking == 1)
        {
            Debug.Log("Mvpinit  555");
            MVP.enabled = true;
        }
        else
        {
            Debug.Log("Mvpinit  3666");
            MVP.enabled = false;
        }
        Debug.Log("Mvpinit 777");
    }

    /// <summary>
    /// The same ranked link is passed as both the shared content and the photo URL to the Facebook
    /// share dialog.
    /// </summary>
    void ShareBtnClick()
    {



        FB.ShareLink(
                new Uri(url+ChartCtrl.MyRanking.ToString()),
                "Tankr.io",
                string.Empty,
                new Uri(url+ChartCtrl.MyRanking.ToString()),
                ShareRes);
    }

    /// <summary>
    /// Grants 20 gems only if the share was not cancelled and the award is still open, then closes
    /// it so it is paid once.
    /// </summary>
    void ShareRes(IShareResult result)
    {
        if (result.Cancelled||!MyAchievementData.Instance.ShareAward.Value)
            return;
        GlobalPersistanceData.AddGem(20);
        MyAchievementData.SetShareAward(false);
    }

    /// <summary>
    /// Coin and Diamond swap in their sprite at native size; other types keep the prefab's image.
    /// The copy moves from start to target over 1.5s.
    /// </summary>
    public void RecieveAwardAnim(AwardTypeEnum type, RectTransform startPos, RectTransform targetPos,RectTransform parentRect,float scale)
    {
        RectTransform pre = Instantiate(Prefab);
        pre.SetParent(parentRect);

        switch (type)
        {
            case AwardTypeEnum.none:
                break;
            case AwardTypeEnum.Coin:
                pre.GetComponent<Image>().sprite = CoinSprit;
                pre.GetComponent<Image>().SetNativeSize();
                break;
            case AwardTypeEnum.Diamond:
                pre.GetComponent<Image>().sprite = DiamondSprit;
                pre.GetComponent<Image>().SetNativeSize();
                break;
            case AwardTypeEnum.TankSkin:
                break;
            default:
                break;
        }

        
       
        pre.position = startPos.position;
        pre.localScale = Vector3.one * scale;
        pre.DOMove(targetPos.position, 1.5f);

        StartCoroutine(AwardDestroy(pre));
    }


    /// <summary>
    /// After 1.2s it issues a fade each frame until the CanvasGroup alpha is 0.1 or less, then
    /// destroys the copy; the prefab must carry a CanvasGroup.
    /// </summary>
    IEnumerator AwardDestroy(RectTransform go)
    {
        yield return new WaitForSeconds(1.2f);
        while (go.GetComponent<CanvasGroup>().alpha >0.1f)
        {
            go.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
            yield return null;
        }

        Destroy(go.gameObject);
    }

    /// <summary>
    /// Null-checked, so scenes without an ad image are skipped.
    /// </summary>
    private void setAdImgEnable(bool istrue)
    {
        if(adImg !=null)
        {
            adImg.gameObject.SetActive(istrue);
        }
    }


}
