/*
 * Runs the skill upgrade panel. Four toggles set CurrentSkillIndex, and ShowDescrip then shows
 * that skill's description group, refreshes the upgrade controls and displays the next level's
 * coin price. Prices come from MyInfoData.getSkillLevelUpCostConfig, keyed by a per-skill prefix
 * (ChongFeng, HuDun, JiaSu, XvLi) plus the next level number. UpGrade spends the price through
 * GlobalPersistanceData.CostCoin before calling UpGradeLevel. Subscriptions to each skill's
 * SkillLevel keep the level texts current, and they turn on a red marker and menu point 3 when a
 * next level is affordable.
 */
using System;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// One skill level's cost entry. CoinCost is kept as text and run through int.Parse wherever it is
/// used, so a non-numeric value throws FormatException.
/// </summary>
[Serializable]
public class SkillLevelUpCostConfig
{
    public string SkillLevel;
    public string CoinCost;
}

public class SkillUpgradeUICtrl : MonoBehaviour
{

    public static SkillUpgradeUICtrl Instance;

    public Toggle JiaSuBTN;
    public Toggle HuDunBTN;
    public Toggle ChongFengBTN;
    public Toggle XvLiBTN;
    public Button UpGradeBTN;

    public Image CurrentTankImage;
    public Image coinImg;

    public Image UpImage;

    public GameObject JiaSuGRP;
    public GameObject HuDunGRP;
    public GameObject ChongFengGRP;
    public GameObject XvLiGRP;

    public TextView JiaSuDescribe;
    public TextView HuDunDescribe;
    public TextView ChongFengDescribe;
    public TextView XvLiDescribe;

    public Text JiaSuLevelText;
    public Text HuDunLevelText;
    public Text ChongFengLevelText;
    public Text XvLiLevelText;


    public Text LevelUpText;
    public Text LevelUpCostText;
    public Image LevelUpCostIcon;



    [HideInInspector]
    public GameObject CurrentGRP;
    /// <summary>
    /// The skill the upgrade button acts on; it stays SpeedUp until a toggle listener changes it.
    /// </summary>
    public SkillTypeEnum CurrentSkillIndex = SkillTypeEnum.SpeedUp;

    public Button OpenSkillUpgradeUIBTN;


    public Button CloseSkillUpgradeUIBTN;
    public Image redImg;
    private void Awake()
    {
        Instance = this;
        // The marker and the menu point start off. SetSkillTextViewID and updateRedImg only turn
        // them on, and a successful UpGrade turns them off.
        redImg.gameObject.SetActive(false);
        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, false);
    }
    private void Start()
    {
        CurrentGRP = JiaSuGRP;
        // This runs before any toggle listener is attached, so it changes neither
        // CurrentSkillIndex nor the shown group, and CurrentGRP stays JiaSuGRP to match the
        // SpeedUp default.
        XvLiBTN.isOn = true;
        JiaSuBTN.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                this.CurrentSkillIndex = SkillTypeEnum.SpeedUp;
                ShowDescrip(JiaSuGRP);
            }
        });
        HuDunBTN.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                this.CurrentSkillIndex = SkillTypeEnum.Shield;
                ShowDescrip(HuDunGRP);
            }
        });
        ChongFengBTN.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                this.CurrentSkillIndex = SkillTypeEnum.Charge;
                ShowDescrip(ChongFengGRP);
            }
        });
        XvLiBTN.onValueChanged.AddListener((bool value) =>
        {
            if (value)
            {
                this.CurrentSkillIndex = SkillTypeEnum.xuliFire;
                ShowDescrip(XvLiGRP);
            }
        });
        UpGradeBTN.onClick.AddListener(UpGrade);

        // Adds one subscription per skill. Each level that skill emits updates its level text and
        // description ID and, when a next-level entry exists, the shared cost text and the marker.
        foreach (var kvp in GlobalPersistanceData.Instance.SkillDataDict)
        {
            kvp.Value.SkillLevel.Subscribe(x => SetSkillTextViewID(kvp.Value.SkillType, x));
        }
        // Sets the button state from the default skill's level before any toggle is used.
        DetectCurrentSkillLevelDisableBTN();

        GlobalPersistanceData.MyCurrentTankID.Subscribe(x =>
        {
            CurrentTankImage.sprite = SimpleLoader.LoadTankIcon(x.ToString());
            Singleton<TjTools>.Instance.SetTextureFit(CurrentTankImage, Vector2.one*512);
        }).AddTo(this);

        OpenSkillUpgradeUIBTN.onClick.AddListener(() =>
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_Skill();
            // Turning JiaSuBTN on before Show resets the panel to the SpeedUp tab; its listener
            // and ShowDescrip run only if the toggle was not already on.
            JiaSuBTN.isOn = true;
            Show();
        });
        CloseSkillUpgradeUIBTN.onClick.AddListener(() =>
        {
            Hide();
        });
        // The panel starts hidden, which also invokes evtUpSkillShow with false.
        Hide();
    }
    /// <summary>
    /// Example: Charge at level 3 sets description ID 2 and the text LV. 3, then looks up
    /// ChongFeng4. With no next-level entry, the cost text and the marker stay as they were.
    /// LevelUpCostText is shared by all four cases, so it shows whichever skill emitted last. Here
    /// the marker is only ever turned on.
    /// </summary>
    private void SetSkillTextViewID(SkillTypeEnum skill, int level)
    {
        switch (skill)
        {
            case SkillTypeEnum.Charge:
                ChongFengDescribe.SetCurrentID(level - 1);
                ChongFengLevelText.text = "LV. " + level;
                if (MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + (level + 1)) != null)
                {
                    LevelUpCostText.text = MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + (level + 1)).CoinCost.ToString();
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                    
                }
                break;
            case SkillTypeEnum.Shield:
                HuDunDescribe.SetCurrentID(level - 1);
                HuDunLevelText.text = "LV. " + level;
                if (MyInfoData.getSkillLevelUpCostConfig("HuDun" + (level + 1)) != null)
                {
                    LevelUpCostText.text = MyInfoData.getSkillLevelUpCostConfig("HuDun" + (level + 1)).CoinCost.ToString();
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("HuDun" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                }
                break;
            case SkillTypeEnum.SpeedUp:
                JiaSuDescribe.SetCurrentID(level - 1);
                JiaSuLevelText.text = "LV. " + level;
                if (MyInfoData.getSkillLevelUpCostConfig("JiaSu" + (level + 1)) != null)
                {
                    LevelUpCostText.text = MyInfoData.getSkillLevelUpCostConfig("JiaSu" + (level + 1)).CoinCost.ToString();
                   if ( (GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("JiaSu" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                }
                break;
            case SkillTypeEnum.xuliFire:
                XvLiDescribe.SetCurrentID(level - 1);
                XvLiLevelText.text = "LV. " + level;
                if (MyInfoData.getSkillLevelUpCostConfig("XvLi" + (level + 1)) != null)
                {
                    LevelUpCostText.text = MyInfoData.getSkillLevelUpCostConfig("XvLi" + (level + 1)).CoinCost.ToString();
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("XvLi" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Makes the same affordability test as SetSkillTextViewID without touching any text; the
    /// subscriptions that UpGrade adds call it.
    /// </summary>
    private void updateRedImg(SkillTypeEnum skill, int level)
    {
        switch (skill)
        {
            case SkillTypeEnum.Charge:
                if (MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + (level + 1)) != null)
                {  
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }

                }
                break;
            case SkillTypeEnum.Shield:
                if (MyInfoData.getSkillLevelUpCostConfig("HuDun" + (level + 1)) != null)
                {
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("HuDun" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                }
                break;
            case SkillTypeEnum.SpeedUp:
                if (MyInfoData.getSkillLevelUpCostConfig("JiaSu" + (level + 1)) != null)
                {
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("JiaSu" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                }
                break;
            case SkillTypeEnum.xuliFire:
                if (MyInfoData.getSkillLevelUpCostConfig("XvLi" + (level + 1)) != null)
                {
                    if ((GlobalPersistanceData.Instance.MyCoin.Value >= int.Parse(MyInfoData.getSkillLevelUpCostConfig("XvLi" + (level + 1)).CoinCost)))
                    {
                        redImg.gameObject.SetActive(true);
                        FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, true);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// The animation plays only after the show tween finishes. The fade, the input enabling, the
    /// flow event, evtUpSkillShow and the back stack push all happen at once.
    /// </summary>
    public static void Show()
    {
        UITweenTool.Instance.UIShow(Instance.transform, () =>
        {
            UITweenTool.Instance.playAnimation(Instance.gameObject.GetComponent<Animation>(), "ji_neng_sheng_ji");
        });
        Instance.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        Instance.GetComponent<CanvasGroup>().interactable = true;
        Instance.GetComponent<CanvasGroup>().blocksRaycasts = true;

        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("q");
        GameEvent.evtUpSkillShow.Invoke(true);
        AndroidBack.instance.PushBackStack(Instance.GetComponent<CanvasGroup>());
    }
    /// <summary>
    /// Input goes off immediately, while alpha reaches 0 only when the hide tween completes.
    /// </summary>
    public static void Hide()
    {
        UITweenTool.Instance.UIHide(Instance.transform, () =>
        {
            Instance.GetComponent<CanvasGroup>().alpha = 0;
        });
        Instance.GetComponent<CanvasGroup>().interactable = false;
        Instance.GetComponent<CanvasGroup>().blocksRaycasts = false;
        GameEvent.evtUpSkillShow.Invoke(false);
    }
    /// <summary>
    /// Example: Shield at level 2 gives NextLevel 3 and the key HuDun3. A missing entry leaves
    /// price at 0, so the cost text shows 0.
    /// </summary>
    void ShowDescrip(GameObject g)
    {
        DetectCurrentSkillLevelDisableBTN();
        int NextLevel = GlobalPersistanceData.Instance.SkillDataDict[CurrentSkillIndex].SkillLevel.Value + 1;
        int price = 0;
        switch (CurrentSkillIndex)
        {
            case SkillTypeEnum.Charge:
                if (MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + NextLevel) != null)
                {
                    price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + NextLevel).CoinCost);
                }
                break;
            case SkillTypeEnum.Shield:
                if (MyInfoData.getSkillLevelUpCostConfig("HuDun" + NextLevel) != null)
                {
                    price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("HuDun" + NextLevel).CoinCost);
                }
                break;
            case SkillTypeEnum.SpeedUp:
                if (MyInfoData.getSkillLevelUpCostConfig("JiaSu" + NextLevel) != null)
                {
                    price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("JiaSu" + NextLevel).CoinCost);
                }
                break;
            case SkillTypeEnum.xuliFire:
                if (MyInfoData.getSkillLevelUpCostConfig("XvLi" + NextLevel) != null)
                {
                    price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("XvLi" + NextLevel).CoinCost);
                }
                break;
        }
        LevelUpCostText.text = price.ToString();

        // Only alpha is swapped, so the groups' other CanvasGroup settings are left untouched. If
        // g is already current, it simply stays shown.
        if (g != CurrentGRP)
        {
            CurrentGRP.GetComponent<CanvasGroup>().alpha = 0;
        }
        g.GetComponent<CanvasGroup>().alpha = 1;
        CurrentGRP = g;

    }
    public void UpGrade()
    {
        // Unlike ShowDescrip, this reads CoinCost without a null check, so an entry for NextLevel
        // must exist; at level 10 DetectCurrentSkillLevelDisableBTN has already made the button
        // non-interactable. The analytics calls in each case run before the coin check, so they
        // are sent even when the purchase fails.
        int NextLevel = GlobalPersistanceData.Instance.SkillDataDict[CurrentSkillIndex].SkillLevel.Value + 1;
        int price = 0;

        switch (CurrentSkillIndex)
        {
            case SkillTypeEnum.Charge:
                FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("qa");
                price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("ChongFeng" + NextLevel).CoinCost);
                Singleton<GameAnalysticCtrl>.Instance.GA_UpgradeSkill("ChongFeng", NextLevel.ToString());
                break;
            case SkillTypeEnum.Shield:
                FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("qb");
                price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("HuDun" + NextLevel).CoinCost);
                Singleton<GameAnalysticCtrl>.Instance.GA_UpgradeSkill("HuDun", NextLevel.ToString());
                break;
            case SkillTypeEnum.SpeedUp:
                FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("qc");
                price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("JiaSu" + NextLevel).CoinCost);
                Singleton<GameAnalysticCtrl>.Instance.GA_UpgradeSkill("JiaSu", NextLevel.ToString());
                break;
            case SkillTypeEnum.xuliFire:
                FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("qd");
                price = int.Parse(MyInfoData.getSkillLevelUpCostConfig("XvLi" + NextLevel).CoinCost);
                Singleton<GameAnalysticCtrl>.Instance.GA_UpgradeSkill("XvLi", NextLevel.ToString());
                break;
        }

        // CostCoin reports whether the coins were spent, and UpGradeLevel is called only when it
        // returns true.
        if (GlobalPersistanceData.CostCoin(price))
        {
            GlobalPersistanceData.Instance.SkillDataDict[CurrentSkillIndex].UpGradeLevel();

            // Plays the upgrade flash: the image is set to opaque white, then fades out while
            // rising to local y 100 over one second, then jumps back to its resting position.
            UpImage.color = Color.white;
            UpImage.DOColor(new Color(1, 1, 1, 0), 1f);
            UpImage.transform.DOLocalMoveY(100, 1).OnComplete(() =>
            {
                UpImage.transform.localPosition = new Vector3(111, 94, 0);
            });

            // The marker is cleared, then recomputed through new updateRedImg subscriptions for
            // every skill; each successful upgrade adds another set of them.
            redImg.gameObject.SetActive(false);
            FindObjectOfType<MainMenuUICtrl>().SetPointDic(3, false);
            foreach (var kvp in GlobalPersistanceData.Instance.SkillDataDict)
            {
                kvp.Value.SkillLevel.Subscribe(x => updateRedImg(kvp.Value.SkillType, x));
            }
            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(0, coinImg.transform);
            MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(2, CurrentTankImage.transform, new Vector3(0, -188, 0));
        }
        else
        {
            // Not enough coins opens TokenNotEnoghUICtrl's window for CostType.Coin, and the level
            // and the marker are left as they were.
            TokenNotEnoghUICtrl.TokenNotEnighShowWindow(CostType.Coin);
        }
    }
    /// <summary>
    /// Adds two filtered subscriptions to the current skill's level. A level of exactly 10 disables
    /// the upgrade button and hides the cost text, icon and label, and a level below 10 restores
    /// them. A level above 10 matches neither filter, so the controls keep their last state.
    /// </summary>
    void DetectCurrentSkillLevelDisableBTN()
    {

        GlobalPersistanceData.Instance.SkillDataDict[CurrentSkillIndex].SkillLevel
            .Where(SkillLevel => SkillLevel == 10)
            .Subscribe(_ =>
            {
                UpGradeBTN.interactable = false;
                LevelUpCostText.enabled = false;
                LevelUpCostIcon.enabled = false;
                LevelUpText.enabled = false;
            });

        GlobalPersistanceData.Instance.SkillDataDict[CurrentSkillIndex].SkillLevel
            .Where(SkillLevel => SkillLevel < 10)
            .Subscribe(_ =>
            {
                UpGradeBTN.interactable = true;
                LevelUpCostText.enabled = true;
                LevelUpCostIcon.enabled = true;
                LevelUpText.enabled = true;
            });

    }
    private void Update()
    {

    }
    int GetSkillUpGradePrice(SkillTypeEnum skillType, int NextLevel)
    {
        return 0;
    }
}
