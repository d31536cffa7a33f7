/*
 * Runs a singleton popup, shown when the player lacks coins or gems, that offers to buy tokens or
 * watch a rewarded video for 500 coins or 25 gems. Visibility is driven by the CanvasGroup's
 * alpha, raycast and interactable flags together with UITweenTool show and hide tweens. A watched
 * ad saves its time through ES2. CheckTimming uses that time to lock the ad button for 60 seconds
 * while the Timming coroutine counts down on timmingTxt. Instance is set in Awake, so the static
 * methods need this object to have awoken first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TokenNotEnoghUICtrl : MonoBehaviour
{

    public static TokenNotEnoghUICtrl Instance;

    public CanvasGroup CanvasGrp;

    public Button YesBTN;

    public Button BGBTN;
    public Button watchAdBt;
    public Text countTXT;
    public Image rewardImg;
    public Text timmingTxt;
    public bool isTimming = false;
    /// <summary>
    /// Cooldown in seconds between rewarded ads, compared against the seconds elapsed since
    /// lastWatchTime.
    /// </summary>
    private const float adTimming = 60f;
    public DateTime lastWatchTime;
    private const string lastWatchTime_Key = "lastWatchTime_TokenNotEnoghUICtrl";
    public TextView TokenNotEnoghText;
    WaitForSeconds waitFor = new WaitForSeconds(1f);
    private float dis;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CanvasGrp = GetComponent<CanvasGroup>();

        // Starts hidden and click-through; TokenNotEnighShowWindow sets all three flags back.
        Instance.CanvasGrp.alpha = 0;
        Instance.CanvasGrp.blocksRaycasts = false;
        Instance.CanvasGrp.interactable = false;


        YesBTN.onClick.AddListener(() =>
          {
              Hide();
              BuyTokenUICtrl.Show(0);
          });

        BGBTN.onClick.AddListener(() =>
        {
            Hide();
        });
    }

    /// <summary>
    /// Coin: coin not enogh
    /// Gem: gem not enogh
    /// </summary>
    /// <param name="ct"></param>
    public static void TokenNotEnighShowWindow(CostType ct)
    {
        Instance.CheckTimming();
        // Clears the previous call's ad handler, so one click grants only the reward for the
        // current cost type.
        Instance.watchAdBt.onClick.RemoveAllListeners();
        if (ct == CostType.Coin)
        {
            Instance.TokenNotEnoghText.Show(42, GlobalPersistanceData.GetCurrentLanguage());
            Instance.countTXT.text = "500";
            Instance.rewardImg.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
            Singleton<TjTools>.Instance.SetTextureFit(Instance.rewardImg, Vector2.one * 30f);
            Instance.watchAdBt.onClick.AddListener(() =>
            {
                if (IAP_Ad.GetIsVideoADPlayable(1))
                {
                    // Both branches check that a video is playable before showing it.
                    // OnWatchAdSuccess, passed as the callback, starts the cooldown.
                    IAP_Ad.ShowAD(new IAP_Ad.AdCallbackDoubleCoin(500, Instance.OnWatchAdSuccess), null);
                }
            });
        }
        else if (ct == CostType.Gem)
        {
            Instance.TokenNotEnoghText.Show(41, GlobalPersistanceData.GetCurrentLanguage());
            Instance.countTXT.text = "25";
            Instance.rewardImg.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
            Singleton<TjTools>.Instance.SetTextureFit(Instance.rewardImg, Vector2.one * 45f);
            Instance.watchAdBt.onClick.AddListener(() =>
            {
                if (IAP_Ad.GetIsVideoADPlayable(1))
                {
                    Singleton<GameAnalysticCtrl>.Instance.videoId = 2;

                    IAP_Ad.ShowAD(new IAP_Ad.AdCallbackGem(0, "Dam_Freevideowatch", () =>
                    {
                        MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, RewardGood.gem, 25, Instance.OnWatchAdSuccess);
                    }), null);
                }
            });
        }
        MonoSingleton<UITweenTool>.Instance.UIShow(Instance.transform, null, false);
        Instance.CanvasGrp.alpha = 1;
        Instance.CanvasGrp.blocksRaycasts = true;
        Instance.CanvasGrp.interactable = true;
        AndroidBack.instance.PushBackStack(Instance.CanvasGrp, null);
    }

    /// <summary>
    /// Hides the window and saves the watch time that CheckTimming reads to decide the cooldown.
    /// </summary>
    void OnWatchAdSuccess()
    {
        Hide();
        // Local time is stored here and compared with local time in CheckTimming, so both sides
        // use the same clock.
        lastWatchTime = System.DateTime.Now;
        ES2.Save(lastWatchTime, lastWatchTime_Key);
    }

    public static void Hide()
    {


        MonoSingleton<UITweenTool>.Instance.UIHide(Instance.transform, () => { Instance.CanvasGrp.alpha = 0; }, false);
        Instance.CanvasGrp.blocksRaycasts = false;
        Instance.CanvasGrp.interactable = false;
        // Stops the countdown by name, which matches the string overload CheckTimming uses to
        // start it.
        Instance.StopCoroutine("Timming");
    }

    void CheckTimming()
    {
        // Without a saved time the ad is available. A time saved 20 s ago gives 20 < 60, so the
        // button is disabled and the countdown starts; a time saved 75 s ago enables it.
        if (ES2.Exists(lastWatchTime_Key))
        {
            Instance.lastWatchTime = ES2.Load<DateTime>(lastWatchTime_Key);
            if (Singleton<TjTools>.Instance.GetSeconds(Instance.lastWatchTime, System.DateTime.Now) < adTimming)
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
            StartCoroutine("Timming");
            watchAdBt.interactable = false;
        }
        else
        {
            Instance.timmingTxt.gameObject.SetActive(false);
            watchAdBt.interactable = true;
        }
    }
    IEnumerator Timming()
    {
        while (true)
        {
            // Seconds left are 60 minus seconds elapsed, so 15 s after watching the text reads 45.
            dis = adTimming - Singleton<TjTools>.Instance.GetSeconds(lastWatchTime, System.DateTime.Now);
            timmingTxt.text = dis.ToString();
            yield return waitFor;
            // Once the cooldown runs out, CheckTimming finds 60 or more seconds elapsed,
            // re-enables the button and hides the timer text.
            if (dis <= 0)
            {
                CheckTimming();
 
            }
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
