/*
 * Wires the settings panel's controls to GlobalPersistanceData. Start first attaches listeners to
 * the sound, effects and shadow sliders and the left-handed toggle, then loads the stored values
 * into those controls, so a loaded value can pass through the same listener a user change would.
 * The effects slider snaps to three steps and the shadow slider to two, and each step sets a
 * sprite and a stored enum. The static Show and Hide act on the Instance assigned in Awake, fading
 * the panel's CanvasGroup and turning its input on or off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class SettingsCtrl : MonoBehaviour {

    public static SettingsCtrl Instance;

    [Header("VFX")]
    public Sprite VFXlow;
    public Sprite VFXmid;
    public Sprite VFXhight;
    public Image VFXImage;

    [Header("ShadowImage")]
    public Image shadowImage;
    public Sprite shadowlow;
    public Sprite shadowhight;

    [Header("SliderSFX")]
    public Slider SFXSlider;
    [Header("SliderVFX")]
    public Slider VFXSlider;
    [Header("SliderShadow")]
    public Slider shadowSlider;
    /// <summary>
    /// Shared by the effects listener, the shadow listener and Start as the snapped slider
    /// position; the listeners reach it as this.value because their own parameter is also named
    /// value.
    /// </summary>
    private float value;
    private VFXEnum vfxEnum;
    private TankMeshShadowEnum tankMeshEnum;

    public Toggle LeftHandedToggle;
    public Button CloseBTN;
    public Button OpenBTN;

    public CanvasGroup leftHandedCG;
    public CanvasGroup UnleftHandedCG;

    public Button SaveBTN;
    public Button ResdataBTN;
    public Button openSelectLanguage;

    public Text SaveInfo;

    private void Awake()
    {
        // Show and Hide are static and read this field, so Awake must run before either is called.
        Instance = this;
    }
    private void Start()
    {
        // These fire on pointer release, so dragging a slider sends one analytics call per
        // release.
        Singleton<TjTools>.Instance.AddEventTrigger(SFXSlider.gameObject.transform, EventTriggerType.PointerUp, (data) =>
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_SetBt("Sound");
        });
        Singleton<TjTools>.Instance.AddEventTrigger(VFXSlider.gameObject.transform, EventTriggerType.PointerUp, (data) =>
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_SetBt("Effects");
        });
        Singleton<TjTools>.Instance.AddEventTrigger(shadowSlider.gameObject.transform, EventTriggerType.PointerUp, (data) =>
        {
            Singleton<GameAnalysticCtrl>.Instance.GA_SetBt("Shadow");
        });

        LeftHandedToggle.onValueChanged.AddListener((bool value) =>
        {
            GlobalPersistanceData.Instance.UseLeftHanded = value;
            if (value)
            {
                leftHandedCG.alpha = 1;
                UnleftHandedCG.alpha = 0;
                Singleton<GameAnalysticCtrl>.Instance.GA_SetBt("Controlmode");
            }
            else
            {
                leftHandedCG.alpha = 0;
                UnleftHandedCG.alpha = 1;
            }
        });

        SFXSlider.onValueChanged.AddListener((float value) =>
        {            
            if (value <= 0)
            {
                FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("x");
            }
            GlobalPersistanceData.Instance.SFXVolume = value;
        });
        // The listener is attached first, so if the stored volume differs from the slider's
        // current value, the listener runs, writes the volume back and, at 0 or below, sends the
        // flow event.
        SFXSlider.value = GlobalPersistanceData.Instance.SFXVolume;

        // Example: dragging to 0.4 selects medium and sets this.value to 0.5. Because a Unity
        // Slider raises onValueChanged when its value changes, assigning 0.5 re-enters this
        // listener, which selects medium again and stops because 0.5 equals 0.5.
        VFXSlider.onValueChanged.AddListener((float value) =>
         {
             if (value >= 0 && value < 0.333f)
             {
                 this.value = 0;
                 VFXImage.sprite = VFXlow;
                 vfxEnum = VFXEnum.low;
             }
             else if (value >= 0.333f && value < 0.666f)
             {
                 this.value = 0.5f;
                 VFXImage.sprite = VFXmid;
                 vfxEnum = VFXEnum.medium;
             }
             else if (value >= 0.666f)
             {
                 this.value = 1;
                 VFXImage.sprite = VFXhight;
                 vfxEnum = VFXEnum.high;
             }
             GlobalPersistanceData.setVFXType(vfxEnum);
             if (this.value != value)
                 VFXSlider.value = this.value;
         });
        // If the stored enum matches none of the three, value keeps what it already held.
        if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.high)
        {
            VFXImage.sprite = VFXhight;
            value = 1;
        }
        else if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.medium)
        {
            VFXImage.sprite = VFXmid;
            value = 0.5f;
        }
        else if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.low)
        {
            VFXImage.sprite = VFXlow;
            value = 0f;
        }
        VFXSlider.value = value;


        // Two steps split at 0.5: 0.3 snaps to 0 and low, and 0.7 snaps to 1 and high, with the
        // same re-entry through the slider's own callback.
        shadowSlider.onValueChanged.AddListener((float value) =>
        {
            if (value < 0.5f)
            {
                this.value = 0;
                shadowImage.sprite = shadowlow;
                tankMeshEnum = TankMeshShadowEnum.low;
            }
            else if (value >= 0.5f)
            {
                this.value = 1;
                shadowImage.sprite = shadowhight;
                tankMeshEnum = TankMeshShadowEnum.high;
            }
            GlobalPersistanceData.setTankMeshShow(tankMeshEnum);
            if (this.value != value)
                shadowSlider.value = this.value;
        });
        // If the enum is neither high nor low, value keeps what the effects block above left in
        // the shared field.
        if (GlobalPersistanceData.Instance.TankMeshShow.Value == TankMeshShadowEnum.high)
        {
            shadowImage.sprite = shadowhight;
            value = 1;
        }
        else if (GlobalPersistanceData.Instance.TankMeshShow.Value == TankMeshShadowEnum.low)
        {
            shadowImage.sprite = shadowlow;
            value = 0f;
        }
        shadowSlider.value = value;

        // The alphas are also set directly below, because assigning isOn raises onValueChanged
        // only when the toggle actually changes.
        LeftHandedToggle.isOn = GlobalPersistanceData.Instance.UseLeftHanded;
        if (GlobalPersistanceData.Instance.UseLeftHanded)
        {
            leftHandedCG.alpha = 1;
            UnleftHandedCG.alpha = 0;
        }
        else
        {
            leftHandedCG.alpha = 0;
            UnleftHandedCG.alpha = 1;
        }
        openSelectLanguage.onClick.AddListener(() =>
        {
            SelectLanguage.Show();
            Singleton<GameAnalysticCtrl>.Instance.GA_SetBt("Language");
        });

        SaveBTN.gameObject.SetActive(false);
        ResdataBTN.gameObject.SetActive(false);
        CloseBTN.onClick.AddListener(Hide);

        OpenBTN.onClick.AddListener(() =>
        {
            GA_Ctrl.clickset();
            Show();
        });
    }
    public static void Show()
    {
        UITweenTool.Instance.UIShow(Instance.transform);
        Instance.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        Instance.GetComponent<CanvasGroup>().interactable = true;
        Instance.GetComponent<CanvasGroup>().blocksRaycasts = true;


        AndroidBack.instance.PushBackStack(Instance.GetComponent<CanvasGroup>());
    }
    /// <summary>
    /// Input is switched off at once while the hide tween runs, but alpha drops to 0 only in the
    /// tween's completion callback.
    /// </summary>
    public static void Hide()
    {
        UITweenTool.Instance.UIHide(Instance.transform, () =>
        {
            Instance.GetComponent<CanvasGroup>().alpha = 0;
        });
        Instance.GetComponent<CanvasGroup>().interactable = false;
        Instance.GetComponent<CanvasGroup>().blocksRaycasts = false;
    }
    /// <summary>
    /// RestoreText is scheduled by name, so renaming it breaks the clear. Each call adds its own
    /// timer, so text set within five seconds of an earlier message is cleared when the earlier
    /// timer fires.
    /// </summary>
    public void SaveInfoText(string text)
    {
        SaveInfo.text = text;
        Invoke("RestoreText", 5.0f);
    }
    public void RestoreText()
    {
        SaveInfo.text = String.Empty;
    }
    private void Update()
    {

    }
}
