/*
 * Builds a scrolling panel of level rewards from configuration, marks each one as reached or not
 * against the player's level, and lets reached but unclaimed rewards be collected. Start runs
 * Init, which creates one item for each configured entry marked for display, then hides the panel
 * and updates the tip badge. UpdateItemShow fills in one item, and for the unGet state it wires a
 * click that grants the reward, raises a Get state event, redraws that item and rechecks the tip.
 * textInfo records each text's content key and level, so ReFlesh can reformat them every time Show
 * opens the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class LevelRewardCtrl : MonoBehaviour  {

    public CanvasGroup canvasGroup;

    public Button closeBt;
    public RectTransform content;
    public Button openBt;
    public Text downLableTxt;
    /// <summary>
    /// Show moves the content back to this position each time the panel opens.
    /// </summary>
    Vector3 lastContentPos = new Vector3(-400, 170);

    public GameObject itemPre;
    public ScrollRect scrollRect;
    public Image tipImg;
    LevelRewardConfig[] levelRewardConfig;
    Transform lastItem;
    /// <summary>
    /// Counts entries whose isShow is "0". arriveItemNum counts those at or below the player level,
    /// and both feed the label, e.g. 3 reached of 8 shown gives "3/8".
    /// </summary>
    int showItemNum;
    Vector2 itemFitScal = new Vector2(160, 120);
    int arriveItemNum;
    int getLevel;

    /// <summary>
    /// UpdateItemShow sets this when it meets an item in the unGet state. CheckTip mirrors it on
    /// tipImg and on the main menu.
    /// </summary>
    bool isTip = false;
	// Use this for initialization
	void Start () {
        isTip = false;
        Init();
        // Hide runs after Init so the panel starts invisible. CheckTip runs last because isTip is
        // only set while the items are built.
        Hide();
        CheckTip();
    }

    private void CheckTip()
    {
        if (tipImg == null)
            return;

        tipImg.gameObject.SetActive(isTip);

       // Passes the flag to the main menu under key 0.
       GameObject.FindObjectOfType<MainMenuUICtrl>().SetPointDic(0, isTip);
    }

    /// <summary>
    /// These fields are overwritten for every item. That is why the click handler calls
    /// UpdateItemShow again instead of using them directly.
    /// </summary>
    Image rewardImg;
    Text rewardValueTxt;
    Text levelTxt;
    Text notArriveTxt;
    GameObject shadowObj;
    Image lableBk;
    GameObject getObj;

    ItemState itemState;

    Image itemBk;
    Button itemBt;

    /// <summary>
    /// Maps a Text to its content key and level id. Because the keys are Text components, redrawing
    /// an item replaces its entry rather than adding a second one.
    /// </summary>
    Dictionary<Text, List<string>> textInfo;
    private void Init()
    {
        showItemNum = 0;
        arriveItemNum = 0;
        textInfo = new Dictionary<Text, List<string>>();
        itemFitScal = new Vector2(160, 120);
        levelRewardConfig = MyInfoData.getLevelRewardConfigure();
        if (openBt != null)
            openBt.onClick.AddListener(Show);
        closeBt.onClick.AddListener(Hide);

        for (int i = 0; i < levelRewardConfig.Length; i++)
        {
            if (levelRewardConfig[i].isShow == "0")
            {
                showItemNum++;

                // The first shown entry reuses the template itself. Later ones clone it under the
                // same parent.
                if (showItemNum == 1)
                {
                    UpdateItemShow(itemPre.transform, levelRewardConfig[i]);
                }
                else
                {
                    Transform go = GameObject.Instantiate(itemPre, itemPre.transform.parent).transform;
                    UpdateItemShow(go, levelRewardConfig[i]);
                }
               
            }
        }
        // lastItem is the item handled last, which is the final shown entry. Its arrow is hidden
        // because nothing follows it.
        lastItem.Find("arrow").gameObject.SetActive(false);
        // Each item adds 230 to the width, plus a margin of 60, e.g. 5 items give 60 + 1150 = 1210
        // wide by 260 high.
        content.sizeDelta = new Vector2(60 + showItemNum * 230, 260);
        downLableTxt.text = string.Format("{0}/{1}", arriveItemNum, showItemNum);

    }

  


    /// <summary>
    /// 更新不同等级 额外奖励按钮状态与显示
    /// </summary>
    /// <param name="item"></param>
    /// <param name="info"></param>
    private void UpdateItemShow(Transform item,LevelRewardConfig info)
    {
        lastItem = item;

        rewardImg = item.Find("rewardImg").GetComponent<Image>();
        rewardValueTxt = item.Find("value/Text").GetComponent<Text>();
        levelTxt = item.Find("levelLable/arriveTxt").GetComponent<Text>();
        notArriveTxt = item.Find("levelLable/notArriveTxt").GetComponent<Text>();
        lableBk = item.Find("levelLable").GetComponent<Image>();
        shadowObj = item.Find("shadow").gameObject;
        getObj = item.Find("getImg").gameObject;

        itemBt = item.GetComponent<Button>();
        itemBk = item.GetComponent<Image>();
        // Types "0" and "1" show a count and a fixed icon. Types "2" and "3" load an icon by
        // rewardValue. Any other value leaves the text and sprite as they were.
        switch (info.rewardType)
        {
            case "0":
                rewardValueTxt.text = MainMenuUICtrl.getContentTxt("51") + string.Format(" x{0}", info.rewardValue);
                rewardImg.sprite = Resources.Load<Sprite>(PathManager.coinPath);

                break;
            case "1":
                rewardValueTxt.text = MainMenuUICtrl.getContentTxt("44") + string.Format(" x{0}", info.rewardValue);
                rewardImg.sprite = Resources.Load<Sprite>(PathManager.gemPath);

                break;
            case "2":
                rewardValueTxt.text = MainMenuUICtrl.getContentTxt("176");
                rewardImg.sprite = SimpleLoader.LoadTankIcon(info.rewardValue);
                break;
            case "3":
                rewardValueTxt.text = MainMenuUICtrl.getContentTxt("177");
                rewardImg.sprite = SimpleLoader.LoadHead(info.rewardValue);

                break;
        }

        Singleton<TjTools>.Instance.SetTextureFit(rewardImg.GetComponent<RectTransform>(), itemFitScal);

        // levelId is parsed as an int, e.g. "10" counts as reached once the player level is 10.
        if (int.Parse(info.levelId) <= PlayerInfoSystem.playerLevel.Value)
        {
            arriveItemNum++;

            levelTxt.gameObject.SetActive(true);
            notArriveTxt.gameObject.SetActive(false);
            shadowObj.SetActive(false);
            itemBk.sprite = Resources.Load<Sprite>(PathManager.purpleBk);

            lableBk.sprite = Resources.Load<Sprite>(PathManager.lablebkYellow);
            levelTxt.text = string.Format( MainMenuUICtrl.getContentTxt("175"),info.levelId);
            if (textInfo.ContainsKey(levelTxt))
            {
                textInfo[levelTxt] = new List<string>() {"175",info.levelId};
            }
            else {
                textInfo.Add(levelTxt, new List<string>() { "175", info.levelId });
            }
        }
        else
        {
            levelTxt.gameObject.SetActive(false);
            notArriveTxt.gameObject.SetActive(true);
            shadowObj.SetActive(true);
            itemBk.sprite = Resources.Load<Sprite>(PathManager.blue);
            lableBk.sprite = Resources.Load<Sprite>(PathManager.lablebkGre);
            notArriveTxt.text = string.Format(MainMenuUICtrl.getContentTxt("172"), info.levelId);

            if (textInfo.ContainsKey(notArriveTxt))
            {
                textInfo[notArriveTxt] = new List<string>() { "172", info.levelId };
            }
            else
            {
                textInfo.Add(notArriveTxt, new List<string>() { "172", info.levelId });
            }
        }



        // A claimed item is redrawn through this method, so its old listener must be removed
        // before any new one is added.
        itemBt.onClick.RemoveAllListeners();
        // If the level id has no recorded state, the button and claim visuals keep whatever state
        // they already had.
        if (Singleton<PlayerInfoSystem>.Instance.itemStateDic.ContainsKey(int.Parse(info.levelId)))
        {
            switch (Singleton<PlayerInfoSystem>.Instance.itemStateDic[int.Parse(info.levelId)])
            {
                case  ItemState.Get:
                    getObj.SetActive(true);
                    // Stops the pulse that the unGet state starts and resets the scale to 1.
                    lableBk.GetComponent<RectTransform>().DOKill();
                    lableBk.GetComponent<RectTransform>().localScale = Vector3.one;
                    itemBt.enabled = false;
                    break;
                case ItemState.unArrived:
                    getObj.SetActive(false);
                    lableBk.GetComponent<RectTransform>().DOKill();
                    lableBk.GetComponent<RectTransform>().localScale = Vector3.one;
                    itemBt.enabled = false;
                    break;
                case ItemState.unGet:
                    isTip = true;
                    getObj.SetActive(false);
                    itemBt.enabled = true;

                    // Order on click: clear the tip, grant the reward (rewardType is cast to
                    // RewardGood and rewardValue is the amount), raise the Get event, redraw the
                    // item from itemStateDic, then update the badge.
                    itemBt.onClick.AddListener(() =>
                    {
                        isTip = false;
                        MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.LevelUp, (RewardGood)int.Parse(info.rewardType), int.Parse(info.rewardValue), null);

                        GameEvent.eventUpdateLevelRewardItemState.Invoke(int.Parse(info.levelId), ItemState.Get);

                        UpdateItemShow(item, info);

                        CheckTip();
                    });

                    // Pulses the label between scale 1 and 1.1 every 0.5 seconds, with no end.
                    lableBk.GetComponent<RectTransform>().DOScale(1.1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
                    break;
            }


        }
    }


    private void Hide()
    {
        // Input is blocked at once. The alpha only drops to 0 when the hide tween calls back.
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
     
        MonoSingleton<UITweenTool>.Instance.UIHide(transform,()=> {
            canvasGroup.alpha = 0;
        });
        scrollRect.inertia = false;
    }

    /// <summary>
    /// 语言刷新
    /// </summary>
    void ReFlesh()
    {
        if (textInfo != null)
        {
            foreach (var item in textInfo)
            {
                if (item.Key != null)
                {
                   
                    // Value[0] is the content key used as the format string. Value[1] is the level
                    // id put into it.
                    item.Key.text = string.Format(MainMenuUICtrl.getContentTxt(item.Value[0]), item.Value[1]);

                    Debug.Log(item.Value[0]  + "   "+ item.Value[1]);
                }
           }
           
        }
        
    }

    public void Show()
    {
     

        MonoSingleton<UITweenTool>.Instance.UIShow(transform);
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        // Inertia stays off from Hide until SetInertia runs 0.5 seconds later, so the reset
        // position is not carried on by scrolling.
        content.anchoredPosition = lastContentPos;

        Invoke("SetInertia", 0.5f);

        ReFlesh();

        // Registers this panel's CanvasGroup on the Android back stack.
        AndroidBack.instance.PushBackStack(GetComponent<CanvasGroup>());
    }
    private void SetInertia()
    {
        scrollRect.inertia = true;
    }
}



/// <summary>
/// Pairs a level id with an ItemState, and both are kept in private fields.
/// </summary>
public class LevelRewardState
{

    int levlId;
    ItemState itemState;
}
