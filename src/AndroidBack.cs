/*
 * Handles the Android back key through a singleton that persists across scenes. Update catches
 * Escape or Backspace and ignores it while a UI tween plays. Otherwise it either runs the one-shot
 * backEvent or calls OnClickAndroidBakc. Panels register through PushBackStack, and each press
 * pops entries, skipping stale ones, then either runs the entry's callback or hides its group.
 * With an empty stack, the press opens the quit dialog and pushes it too, except in build index 5,
 * where it loads scene 0. Showing the quit dialog during play pauses AI, joystick and time, and
 * hiding it resumes them.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AndroidBack : MonoBehaviour
{
    public static AndroidBack instance;
    public TextView textView;
    /// <summary>
    /// When false, the next back press only resets this to true and invokes backEvent, skipping the
    /// stack. Setting it to false therefore routes exactly one press to backEvent.
    /// </summary>
    public static bool isBackClick = true;
    public static Action backEvent;
    private Stack<AndroidBackEvent> uiStack;
    [SerializeField]
    private CanvasGroup backGoup;
    [SerializeField]
    private Button noBt;
    [SerializeField]
    private Button yesBt;

    [SerializeField]
    private Image shadowImg;

    Tween tween;
    /// <summary>
    /// True from when the quit dialog starts fading in until the fade completes or the dialog is
    /// hidden. OnClickAndroidBakc ignores presses during that window.
    /// </summary>
    private bool isStoping;

    void Awake()
    {
        // A later duplicate destroys its own GameObject. The first instance is kept, and
        // DontDestroyOnLoad carries it across scenes.
        if (instance)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            uiStack = new Stack<AndroidBackEvent>();
            uiStack.Clear();
            Hide(backGoup);
            DontDestroyOnLoad(this);
            noBt.onClick.AddListener(() =>
            {

                Hide(backGoup);
                // The shadow is turned off only outside the main view, matching where the quit
                // path turns it on.
                if (!MonoSingleton<UITweenTool>.Instance.isMain)
                {
                    shadowImg.enabled = false;

                }
            });
            yesBt.onClick.AddListener(() => {
                Application.Quit();
            });
            StartCoroutine(GameAnalystic());
        }
    }

    //游戏时长打点
    IEnumerator GameAnalystic()
    {
        // Waits add up to 15, 15+20=35 and 35+25=60 seconds of scaled time, matching the labels
        // sent.
        yield return new WaitForSeconds(15);
        Singleton<GameAnalysticCtrl>.Instance.GA_GameTime("15s");
        yield return new WaitForSeconds(20);
        Singleton<GameAnalysticCtrl>.Instance.GA_GameTime("35s");
        yield return new WaitForSeconds(25);
        Singleton<GameAnalysticCtrl>.Instance.GA_GameTime("60s");
    }
    void SetTime()
    {
        Time.timeScale=0;
    }

    /// <summary>
    /// 每帧监听安卓返回键
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
        {
            if (MonoSingleton<UITweenTool>.Instance.uiTween != null && MonoSingleton<UITweenTool>.Instance.uiTween.IsPlaying())
            {
                // A press during a playing UI tween is dropped without using up isBackClick.
                return;
            };
            if (!isBackClick)
            {
                isBackClick=true;
                if (backEvent!= null)
                {
                    backEvent();
                }
                return;
            }
             OnClickAndroidBakc();
        }
    }

    /// <summary>
    /// 将界面压入返回键处理栈
    /// </summary> 
    public void PushBackStack(CanvasGroup group, Action callBack = null)
    {
        AndroidBackEvent greoupEvent = new AndroidBackEvent(group, callBack);
        if (greoupEvent != null && !uiStack.Contains(greoupEvent))
            uiStack.Push(greoupEvent);
    }

    AndroidBackEvent temp;

    public void OnClickAndroidBakc()
    {
        if(isStoping)
        {
            return;
        }
        if (uiStack.Count > 0)
        {
            //取出一个界面
            AndroidBackEvent androidUI = uiStack.Pop();

            //如果界面已经为空，则继续循环
            if (androidUI.group == null || !androidUI.group.interactable || !androidUI.group.gameObject.activeInHierarchy)
            {
                // The recursive call keeps skipping stale entries until it finds a live one. If
                // the stack runs out, the press reaches the quit-dialog branch instead.
                OnClickAndroidBakc();
                return;
            }

            //如果call back不为空，则含有独特的back事件，调用它
            if (androidUI.BackEvent != null)
            {
                // When a callback is set, this method neither hides the group nor plays the click
                // sound.
                androidUI.BackEvent();
            }
            else
            {
                MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.ButtonClickback, GlobalPersistanceData.Instance.SFXVolume);
                Hide(androidUI.group);
            }
        }
        else
        {
            MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.ButtonClickback, GlobalPersistanceData.Instance.SFXVolume);
            if (SceneManager.GetActiveScene().buildIndex != 5)
            {
                Show(backGoup);
                PushBackStack(backGoup, null);
                if (!MonoSingleton<UITweenTool>.Instance.isMain)
                {
                    shadowImg.enabled = true;


                }
            }
            else
            {
                SceneManager.LoadSceneAsync(0);
            }
        }

        MonoSingleton<UITweenTool>.Instance.UpdateShadow();

    }
    void Show(CanvasGroup group)
    {
        // For the quit dialog during play, AI and joystick stop immediately, but the time scale
        // drops to zero only when the fade completes. A zero time scale would freeze DOTween's
        // default scaled-time fade.
        tween = group.DOFade(1, 0.5f);
        group.interactable = true;
        group.blocksRaycasts = true;
        if(TestCtrl.instance!=null&&group==backGoup)
        {
            TestCtrl.instance.ai攻击 = false;
            TestCtrl.instance.ai移动 = false;
            JoystickInputSystem.noMove = true;
            isStoping=true;
            tween.OnComplete(()=>{
                 Time.timeScale=0;
                 isStoping=false;
            });
        }
    }

    void SetTimeStop()
    {
        Time.timeScale=0;
    }

    void Hide(CanvasGroup group)
    {
        // Interaction is turned off at once while the fade runs, so a hidden group stops counting
        // as live in the stack checks straight away.
        MonoSingleton<UITweenTool>.Instance.UIHide(group.transform);
        group.DOFade(0, 0.5f);
        group.interactable = false;
        group.blocksRaycasts = false;
        if (TestCtrl.instance != null && group == backGoup)
        {
            TestCtrl.instance.ai攻击 = true;
            TestCtrl.instance.ai移动 = true;
            JoystickInputSystem.noMove = false;
            isStoping = false;
            Time.timeScale=1;
        }
    }

    /// <summary>
    /// 判断当前是否只有主界面开启
    /// </summary>
    public bool isOnlyMainShow()
    {
        // Returns true when no stacked group is live. A group counts as live when it exists, is
        // interactable, is active in the hierarchy and its name lacks the given substring.
        var array = uiStack.ToArray();
        bool only_show = true;
        for (int i = array.Length; i > 0; i--)
        {
            temp = array[i - 1];
            if (temp.group == null || !temp.group.interactable || !temp.group.gameObject.activeInHierarchy|| temp.group.name.Contains("坦克升级系统"))
                continue;
            else
                only_show = false;
        }
        return only_show;
    }

    public CanvasGroup GetUpestPanel()
    {
        // Stack.ToArray lists items in pop order, so index 0 is the most recently pushed. Returns
        // the first interactable group, or null. Unlike the other checks, this one doesn't test
        // activeInHierarchy.
        var array = uiStack.ToArray();
        for (int i = 0; i < array.Length; i++)
        {
            temp = array[i];
            if (temp.group == null || !temp.group.interactable)
                continue;
            else
                return temp.group;
        }
        return null;
    }

    public void ClearStack()
    {
        uiStack.Clear();
    }
}
