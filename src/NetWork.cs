/*
 * Runs one persistent popup that tells the player either that the network is unreachable or that
 * no ad is available. Awake keeps the first instance across scenes and starts it hidden through
 * its CanvasGroup. Start wires both buttons, shows the no-network panel if the device is offline
 * at launch, and listens for eventNoadOnPlaying, whose callback goes to NoFill.callBack for the
 * NoFill component to run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Runtime.InteropServices;

public class NetWork : MonoBehaviour
{
    public static NetWork Instance;

    public CanvasGroup canvasGroup;
    public Button goSetBt;
    public Button laterBt;
    public GameObject noNetObj;
    public GameObject noFillObj;
    public GameObject shadowObj;

    public static bool isShowShadow;
    /// <summary>
    /// Native function linked into the iOS build; called only when running on iPhone.
    /// </summary>
    [DllImport("__Internal", EntryPoint = "ToIosSetting")]
    extern static void ToIosSetting();

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            DestroyObject(this.gameObject);
            return;
        }

        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        noFillObj.SetActive(false);
        noNetObj.SetActive(false);
    }

    void Start()
    {
        laterBt.onClick.AddListener(Hide);
        goSetBt.onClick.AddListener(() =>
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ToIosSetting();
            }
            Hide();
        });
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ShowNoNet();
        }

        GameEvent.eventNoadOnPlaying.AddListener(OnPlayingNoad);
    }


    //弹窗打开
    void Show()
    {
        // Passing false kills every running DOTween tween without completing it, not just this
        // popup's.
        DOTween.KillAll(false);
        MonoSingleton<UITweenTool>.Instance.UIShow(canvasGroup.transform, null,true);

        AndroidBack.instance.PushBackStack(canvasGroup, null);
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        // The shadow stays off only on the main screen when no caller has set isShowShadow.
        if (MonoSingleton<UITweenTool>.Instance.isMain && !isShowShadow)
        {
            shadowObj.SetActive(false);
        }
        else
        {
            shadowObj.SetActive(true);
        }
    }
    //弹窗关闭
    public void Hide()
    {
        // Alpha drops only when the hide tween finishes, while interaction is cut at once;
        // isShowShadow resets, so each show must request the shadow again.
        MonoSingleton<UITweenTool>.Instance.UIHide(canvasGroup.transform, () =>
        {
            canvasGroup.alpha = 0;
        },true);
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        noFillObj.SetActive(false);
        noNetObj.SetActive(false);
        isShowShadow = false;
        shadowObj.SetActive(false);
    }
    //网络不可用
    public void ShowNoNet()
    {
        Show();
        noNetObj.SetActive(true);
        noFillObj.SetActive(false);
    }

    void ShowNoFill()
    {
        Show();
        noNetObj.SetActive(false);
        noFillObj.SetActive(true);
    }

    void OnPlayingNoad(Action callBack)
    {
        ShowNoFill();
        NoFill.callBack = callBack;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            // Space toggles video-ad availability and logs the new state.
            IAP_Ad.SetIsVideoADPlayable(!IAP_Ad.IsVideoADPlayable.Value);
            Debug.Log("广告状态：" + IAP_Ad.IsVideoADPlayable.Value);
        }
    }
}
