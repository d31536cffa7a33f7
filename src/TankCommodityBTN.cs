/*
 * Drives one tank-shop toggle. It mirrors the tank's owned and free state from
 * GlobalPersistanceData onto its lock icon and background sprite. Switching the toggle on stores
 * SelectThisTank in the shared static selectTankAction and previews the tank through
 * MainMenuUICtrl and Hexagram. The tank becomes the current one only if it is unlocked. When the
 * current-tank stream emits this TankID, the toggle switches itself on. Every reactive
 * subscription is bound to this object's lifetime through AddTo.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;


public class TankCommodityBTN : MonoBehaviour
{

    public int TankID;
    public int CostValue = 100;
    public CostType costType;
    public Toggle ThisToggle;
    public Image LockImage;
    public Text CostText;

    public bool Unlock;
    public Sprite lockSprite;
    public Sprite videoSprite;

    public static Action selectTankAction;


    // Use this for initialization
    void Start()
    {

        ThisToggle = GetComponent<Toggle>();
        // Starts off, so a later isOn = true from the current-tank subscription is a real change
        // and fires onValueChanged.
        ThisToggle.isOn = false;

        CostText.text = CostValue.ToString();

        GlobalPersistanceData.GetTankCommodity(TankID).Owned.Subscribe(x => { SetLocker(x); }).AddTo(this);
        GlobalPersistanceData.getTankFree(TankID).free.Subscribe(x => { setImage(x); }).AddTo(this);

        ThisToggle.onValueChanged.AddListener(value =>
        {
            if (value == true)
            {
                // The last button switched on overwrites the shared static action, so calling
                // selectTankAction re-runs selection for that tank.
                selectTankAction=SelectThisTank;
                SelectThisTank();
            }
        });

        // Subscribed after the toggle listener, so switching the matching toggle on here also runs
        // SelectThisTank.
        GlobalPersistanceData.MyCurrentTankID.Subscribe(x =>
        {
            if (x == TankID)
            {
                ThisToggle.isOn = true;
            }
        }).AddTo(this);


    }

    #region METHODS
    /// <summary>
    /// A free value of 1 shows the video sprite; any other value, such as 0 or 2, shows the lock
    /// sprite.
    /// </summary>
    void setImage(int i)
    {
        if (i == 1)
        {

            LockImage.sprite = videoSprite;

        }
        else
        {
            LockImage.sprite = lockSprite;
        }
    }
    /// <summary>
    /// Called on every Owned emission; owned tanks hide the lock icon and use the unlocked
    /// background.
    /// </summary>
    void  SetLocker(bool flag)
    {
        MainMenuUICtrl.UnlockTankIDView(TankID);

        Unlock = flag;
        if (flag)
        {
            LockImage.enabled = false;
            GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/颜色选择-大");
        }
        else
        {



            LockImage.enabled = true;

            GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/未解锁颜色-大");

            // Only CostType.none hides the lock icon on a tank that is not owned; the other cost
            // types keep it visible.
            switch (costType)
            {
                case CostType.Coin:
                    break;
                case CostType.WatchVideo:
                    break;
                case CostType.Gem:
                    break;
                case CostType.none:
                    LockImage.enabled = false;
                    break;
                default:
                    break;
            }
        }
    }

    private void SelectThisTank()
    {

        // Locked tanks are still previewed with their cost, but the current tank ID keeps its
        // previous value.
        if (Unlock)
        {

            MainMenuUICtrl.SelectTankIDView(TankID, Unlock, costType, CostValue);
            // 如果已经解锁，则显示之

            GlobalPersistanceData.SetMyCurrentTankID(TankID);
        }
        else
        {

            MainMenuUICtrl.SelectTankIDView(TankID, Unlock, costType, CostValue);

        }
        Hexagram.instance.ShowTankProperty(TankID);
        // 否则 当前坦克ID仍为之前的，不修改

    }

    #endregion

    // Update is called once per frame
    void Update()
    {

    }

    void OnOwnedChanged(bool x)
    {
        SetLocker(x);

    }
    void OnFreeChanged(int x)
    {
        setImage(x);

    }
    void OnToggleChanged(bool value)
    {
        if (value == true)
        {
            selectTankAction=SelectThisTank;
            SelectThisTank();
        }

    }

    void OnCurrentTankChanged(int x)
    {
        if (x == TankID)
        {
            ThisToggle.isOn = true;
        }
    }
}
