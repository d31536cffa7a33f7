/*
 * Shows a reward popup for one to three rewards, and grants each reward to the player when the
 * panel's continue button is pressed or the back action fires. The panel is created lazily on
 * first access to rewardObj, which also fills in the item slots, the label and the buttons that
 * the show methods rely on. Rewards can be queued on two stacks with PushRewards and played with
 * PopRewards or the parameterless ShowReward. Hiding the panel runs the caller's callback and then
 * pops the next queued entry, so a queue drains one popup at a time. A share button posts a link
 * through the Facebook SDK and may grant a one-time gem bonus.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using Tapjoy;
using Facebook.Unity;

public class RewardManager : MonoSingleton<RewardManager>
{
    GameObject _rewardObj;
    /// <summary>
    /// Lazy accessor: the first read instantiates the panel and caches it, so any null check on
    /// this property also creates the panel and its item slots. The setter discards assignments.
    /// </summary>
    GameObject rewardObj
    {
        get
        {
            if (_rewardObj == null)
            {
                _rewardObj = CreatReward();
            }

            return _rewardObj;
        }
        set { }
    }
    CanvasGroup rewardGroup;
    Text rewardTypeTxt;
    Button shareBt;
    Button continueBt;
    GameObject bar;
    GameObject explosionPartObj;
    GameObject bkPartObj;

    /// <summary>
    /// Three display slots taken from the children of the bar object. All are hidden at creation,
    /// and only as many as the current popup needs are turned back on.
    /// </summary>
    RewardItem[] rewardItems;
    /// <summary>
    /// Caller-supplied action run once in Hide, before the next queued reward is popped. Each
    /// ShowReward call overwrites it, including with null.
    /// </summary>
    Action callBack;
    /// <summary>
    /// Queue of single rewards. It is LIFO, so the most recently pushed entry is shown first.
    /// </summary>
    Stack<RewardInfo> rewardInfos;
    /// <summary>
    /// Queue of grouped rewards, shown as one popup per array. PopRewards drains this stack before
    /// it touches the single-reward stack.
    /// </summary>
    Stack<RewardInfo[]> rewardInfosArr;
    string share_url = "http://share.game.example/";
    /// <summary>
    /// Must run before PushRewards or PopRewards, because both stacks start out null.
    /// </summary>
    public void Init()
    {
        rewardInfos = new Stack<RewardInfo>();
        rewardInfosArr = new Stack<RewardInfo[]>();
    }
    /// <summary>
    /// Loads and instantiates the panel prefab, then looks up its child objects by fixed path, so
    /// the prefab's hierarchy must keep these names. Only the share listener is attached here;
    /// continue-button listeners are added per popup in Show and show and cleared in Hide.
    /// </summary>
    GameObject CreatReward()
    {
        GameObject _o = Instantiate(Resources.Load<GameObject>(PathManager.rewardPanelPre));
        rewardTypeTxt = _o.transform.Find("bk/rewardTxt").GetComponent<Text>();
        shareBt = _o.transform.Find("bk/Share").GetComponent<Button>();
        continueBt = _o.transform.Find("bk").GetComponent<Button>();
        rewardGroup = _o.transform.GetComponent<CanvasGroup>();
        bar = _o.transform.Find("bar").gameObject;
        rewardItems = new RewardItem[3];
        // Each bar child supplies one RewardItem in child order, which also decides which slot
        // lands at which position in the layout arrays.
        for (int i = 0; i < bar.transform.childCount; i++)
        {
            rewardItems[i] = bar.transform.GetChild(i).GetComponent<RewardItem>();
            rewardItems[i].gameObject.SetActive(false);
        }

        shareBt.onClick.AddListener(Share);

        Fit(_o);
        return _o;
    }
    /// <summary>
    /// Chooses the canvas scaler's match mode from the screen aspect ratio, compared against 16:9
    /// after rounding both to two decimals.
    /// </summary>
    void Fit(GameObject fitObj)
    {
        CanvasScaler _canvasScaler = fitObj.GetComponent<CanvasScaler>();
        MyLog.DebugLog((Screen.width * 1.0f / Screen.height) + "    " + (16.0f / 9), MyLog.LogColor.blue);
        // Wider than 16:9 matches height (1), otherwise width (0). For example, 2436x1125 gives
        // 2.17 > 1.78, so height; 1920x1080 rounds to 1.78, which is not greater, so width.
        if(Math.Round((Screen.width * 1.0f / Screen.height),2) > Math.Round(16.0f / 9, 2))
        {
            _canvasScaler.matchWidthOrHeight = 1;
        }
        else
        {
            _canvasScaler.matchWidthOrHeight = 0;
        }
  
    }

    /// <summary>
    /// Plays the next queued popup, if any; with both stacks empty it does nothing.
    /// </summary>
    public void ShowReward() //播放奖励栈里的内容
    {
        PopRewards();
    }

    /// <summary>
    /// Shows a single reward centred in the first slot. Reading rewardObj here forces the panel to
    /// be created before rewardItems is used. The count is a quantity for currencies and
    /// experience, but an ID for tank and head skins.
    /// </summary>
    public void ShowReward(RewardType rewardType, RewardGood rewardGood, int count = 0, Action _callBack = null)
    {
        if (rewardObj != null)
        {
            Show();
        }
        callBack = _callBack;
        //1个展示栏的位置
        rewardItems[0].gameObject.SetActive(true);
        rewardItems[0].transform.localPosition = itemPoss1[0];
        show(rewardItems[0], rewardType, rewardGood, count);
    }
    /// <summary>
    /// Shows several rewards at once and picks the layout table by how many there are: one is
    /// centred, two sit at x = -250 and 250, and three at x = -400, 0 and 400.
    /// </summary>
    public void ShowReward(RewardInfo[] rewardInfos, Action _callBack = null)
    {
        if (rewardObj != null)
        {
            Show();
        }
        callBack = _callBack;
        int rewardCount = rewardInfos.Length;
        switch (rewardCount)
        {
            case 1:
                itempPos = itemPoss1;
                break;
            case 2:
                itempPos = itemPoss2;
                break;
            case 3:
                itempPos = itemPoss3;
                break;
        }
        // Slot i takes entry i, so slot order follows array order.
        for (int i = 0; i < rewardInfos.Length; i++)
        {
            rewardItems[i].gameObject.SetActive(true);
            rewardItems[i].transform.localPosition = itempPos[i];
            show(rewardItems[i], rewardInfos[i].rewardType, rewardInfos[i].good, rewardInfos[i].goodCount);
        }
    }
    /// <summary>
    /// Fills one slot. It plays a sound, stores the good and count for the back-button path, sets
    /// the panel header from the reward type through a localized text key, then sets the slot's
    /// sprites by good type. Currency and experience show the count text, while skins and buff
    /// cards hide it. A listener that grants this reward is added to the continue button, so a
    /// popup with three slots grants all three on one press.
    /// </summary>
    void show(RewardItem rewardItem, RewardType rewardType, RewardGood rewardGood, int count = 0)
    {
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.levelup, GlobalPersistanceData.Instance.SFXVolume);

        Debug.Log("show:" + rewardGood + "  " + count);
        // Only the last slot shown stays in these fields, so the back action registered in Show
        // grants just that one reward.
        _rewardGood = rewardGood;
        _lastCount = count;
        switch (rewardType)
        {
            case RewardType.Achievement:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("112");
                break;
            case RewardType.SignIn:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("148");
                break;
            case RewardType.LevelUp:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("174");
                break;
            case RewardType.Gift:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("149");
                break;
            case RewardType.UnLock:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("169");
                break;
            case RewardType.WatchAd:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("191");
                break;
            case RewardType.Shop:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("192");
                break;
            case RewardType.Subscrib:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("213");
                break;
            case RewardType.Task:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("271");
                break;
            case RewardType.Extra:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("300");
                break;
            // Reward types not listed fall back to the same header text as Gift.
            default:
                rewardTypeTxt.text = MainMenuUICtrl.getContentTxt("149");
                break;
        }
        switch (rewardGood)
        {
            case RewardGood.coin:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>(PathManager.coinPath);
                rewardItem.rewardCountTxt.text = count.ToString();
                rewardItem.rewardIconImg.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                TjTools.Instance.SetTextureFit(rewardItem.rewardIconImg, new Vector2(50f, 50f));
                rewardItem.rewardCountTxt.gameObject.SetActive(true);
                break;
            case RewardGood.gem:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>(PathManager.gemPath);
                rewardItem.rewardCountTxt.text = count.ToString();
                rewardItem.rewardIconImg.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                TjTools.Instance.SetTextureFit(rewardItem.rewardIconImg, new Vector2(75f, 75f));
                rewardItem.rewardCountTxt.gameObject.SetActive(true);
                break;
            case RewardGood.exp:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>("gameover/EXPImg");
                rewardItem.rewardCountTxt.text = count.ToString();
                rewardItem.rewardIconImg.sprite = Resources.Load<Sprite>("gameover/EXPImg");
                TjTools.Instance.SetTextureFit(rewardItem.rewardIconImg, new Vector2(75f, 75f));
                rewardItem.rewardCountTxt.gameObject.SetActive(true);
                break;
            case RewardGood.tankSkin:
                // For skins, count is passed as the ID of the icon to load rather than as a
                // quantity.
                rewardItem.rewardImg.sprite = SimpleLoader.LoadTankIcon(count.ToString());
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.headSkin:
                rewardItem.rewardImg.sprite = SimpleLoader.LoadHead(count.ToString());
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.coinBufferDouble:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>(PathManager.coinBufferImg);
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.gemBufferDouble:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>(PathManager.gemBufferImg);
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.expBufferDouble:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>(PathManager.expBufferImg);
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.coinBufferfive:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>("UI/shop/coinCard5");
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.gemBufferfive:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>("UI/shop/gemCard5");
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;
            case RewardGood.expBufferfive:
                rewardItem.rewardImg.sprite = Resources.Load<Sprite>("UI/shop/expCard5");
                rewardItem.rewardCountTxt.gameObject.SetActive(false);
                break;

        }
        continueBt.onClick.AddListener(
          ()=> {
              OnGetClick(rewardGood, count);
          }
           );
        // Resizes the main image to the fixed 250x250 fit size after its sprite has been set.
        TjTools.Instance.SetTextureFit(rewardItem.rewardImg.GetComponent<RectTransform>(), fitScal);
    }
    /// <summary>
    /// Applies a reward to the player's saved data. For tank skins, count is the tank ID, which is
    /// unlocked, made current and set as the initial tank. For buff cards, count is passed as the
    /// second argument of the buff call, alongside the double or five-times constant. Goods not
    /// listed are ignored.
    /// </summary>
    void OnGetClick(RewardGood rewardGood, int count)
    {
        switch (rewardGood)
        {
            case RewardGood.coin:
                GlobalPersistanceData.AddCoin(count);
                break;
            case RewardGood.gem:
                GlobalPersistanceData.AddGem(count);
                break;
            case RewardGood.exp:
                PlayerInfoSystem.AddplayerExp(count);
                break;
            case RewardGood.tankSkin:
                GlobalPersistanceData.UnlockTank(count);
                GlobalPersistanceData.SetMyCurrentTankID(count);
                TankFreeManager.Instance.initTankId = count;
                break;
            case RewardGood.headSkin:
                PlayerInfoSystem.Instance.UnLockHeadSkin(count);
                break;
            case RewardGood.coinBufferDouble:
                PlayerBufferCtrl.Instance.AddCoinBufffer(PlayerBufferCtrl.doubleTimes, count);
                break;
            case RewardGood.gemBufferDouble:
                PlayerBufferCtrl.Instance.AddGemBufffer(PlayerBufferCtrl.doubleTimes, count);
                break;
            case RewardGood.expBufferDouble:
                PlayerBufferCtrl.Instance.AddExpBuffer(PlayerBufferCtrl.doubleTimes, count);
                break;
            case RewardGood.coinBufferfive:
                PlayerBufferCtrl.Instance.AddCoinBufffer(PlayerBufferCtrl.fivetimes, count);
                break;
            case RewardGood.gemBufferfive:
                PlayerBufferCtrl.Instance.AddGemBufffer(PlayerBufferCtrl.fivetimes, count);
                break;
            case RewardGood.expBufferfive:
                PlayerBufferCtrl.Instance.AddExpBuffer(PlayerBufferCtrl.fivetimes, count);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Makes the panel visible and interactive. Any running tween on the group is killed first so a
    /// pending fade cannot override the alpha set here. It adds Hide to the continue button and
    /// registers the group with the back stack, whose action grants the last reward stored by show.
    /// </summary>
    void Show()
    {
        if (rewardObj == null)
        {
            return;
        }
        rewardGroup.DOKill();
        rewardGroup.alpha = 1;
        rewardGroup.interactable = true;
        rewardGroup.blocksRaycasts = true;
        continueBt.onClick.AddListener(Hide);
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.levelup, GlobalPersistanceData.Instance.SFXVolume);
        AndroidBack.instance.PushBackStack(rewardGroup, () => { OnGetClick(_rewardGood, _lastCount);});
    }
    /// <summary>
    /// Hides every slot and the panel, then clears every continue-button listener so that grant
    /// actions from this popup are not repeated on the next one. It then runs the callback and
    /// plays the hide tween, whose completion pops the next queued reward.
    /// </summary>
    void Hide()
    {
        if (rewardObj == null)
        {
            return;
        }
        foreach (Transform tran in bar.transform)
        {
            tran.gameObject.SetActive(false);
        }
        rewardGroup.alpha = 0;
        rewardGroup.interactable = false;
        rewardGroup.blocksRaycasts = false;
        continueBt.onClick.RemoveAllListeners();
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.ButtonClickback, GlobalPersistanceData.Instance.SFXVolume);
        if (callBack != null)
        {
            callBack();
        }

        // PopRewards runs when the tween finishes, which chains queued popups one after another.
        MonoSingleton<UITweenTool>.Instance.UIHide(rewardObj.transform, () => { PopRewards(); }, false);
    }

    /// <summary>
    /// Good and count of the most recent slot filled by show, read later by the back-stack action.
    /// </summary>
    RewardGood _rewardGood;
    int _lastCount;
    /// <summary>
    /// Logs a share analytics event and opens a Facebook link share for share_url; ShareRes handles
    /// the result.
    /// </summary>
    void Share()
    {
        Debug.Log("点击分享");
        GameAnalysticCtrl.Instance.GA_ShareSkin(100);
        FB.ShareLink(new Uri(share_url), "Tankr.io", string.Empty, new Uri(share_url), ShareRes);
    }
    /// <summary>
    /// A share that was not cancelled grants 20 gems, but only while the ShareAward flag is set.
    /// Clearing the flag right afterwards makes the bonus one-time.
    /// </summary>
    void ShareRes(IShareResult result)
    {
        if (!result.Cancelled)
        {
            if (MyAchievementData.Instance.ShareAward.Value)
            {
                GlobalPersistanceData.AddGem(20);
                MyAchievementData.SetShareAward(false);
            }
        }
    }
    /// <summary>
    /// Target size for the reward image, applied at the end of show.
    /// </summary>
    Vector2 fitScal = new Vector2(250f, 250f);

    /// <summary>
    /// Queues a group of rewards to be shown together in one popup by a later PopRewards.
    /// </summary>
    public void PushRewards(RewardInfo[] rewardInfos)
    {
        rewardInfosArr.Push(rewardInfos);
    }
    /// <summary>
    /// Queues one reward, wrapped in a new RewardInfo.
    /// </summary>
    public void PushRewards(RewardType rewardType, RewardGood good, int Count)
    {
        rewardInfos.Push(new RewardInfo(rewardType,good, Count));
    }
    /// <summary>
    /// Shows one queued entry: a group if any groups are queued, otherwise a single reward. Both
    /// stacks are LIFO, so the newest push is shown first.
    /// </summary>
    public void PopRewards()
    {
        if (rewardInfosArr.Count > 0)
        {
            RewardInfo[] rewardInfos = rewardInfosArr.Pop();
            ShowReward(rewardInfos);
        }
        else if (rewardInfos.Count > 0)
        {
            RewardInfo rewardInfo = rewardInfos.Pop();
            ShowReward(rewardInfo.rewardType, rewardInfo.good, rewardInfo.goodCount);
        }
    }

    /// <summary>
    /// Layout table chosen by ShowReward(RewardInfo[]) for the current popup; the values are local
    /// positions within bar.
    /// </summary>
    Vector3[] itempPos;
    Vector3[] itemPoss3 = new Vector3[3]
    {
        new Vector3(-400,-47,0),
        new Vector3(0,-47,0),
        new Vector3(400,-47,0)
    };
    Vector3[] itemPoss2 = new Vector3[2]
    {
        new Vector3(-250,-47,0),
        new Vector3(250,-47,0)
    };
    Vector3[] itemPoss1 = new Vector3[1]
    {
        new Vector3(0,-45,0)
    };
}

/// <summary>
/// Plain holder for one queued or displayed reward: the reward event type, the good, and a count
/// that is a quantity or, for skins, an ID.
/// </summary>
public class RewardInfo
{
    public RewardGood good;
    public int goodCount;
    public RewardType rewardType;
    public RewardInfo(RewardType _rewardType,RewardGood _good, int _goodCount)
    {
        rewardType = _rewardType;
        good = _good;
        goodCount = _goodCount;
    }
}
