/*
 * A persistent loading screen that shows a tip. show picks one of seven layouts and fills its
 * image and texts from tip data, then runs TipsRotine. TipsRotine fades the screen in, starts the
 * scene load, advances a slider over a configured hold time, and fades out. Early tips follow a
 * fixed order keyed by a persistent game counter; after that, tips are random. For scenes other
 * than index 0, the static startGameEvt fires false once the new scene's GameCtrl exists and true
 * after the fade-out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingUICtrl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so callers can test it for null.
    /// </summary>
    public static LoadingUICtrl instance;

    public CanvasGroup canvasGroup;

    /// <summary>
    /// Each style pairs one image and up to four labels with the matching CanvasGroup below; only a
    /// group whose alpha show sets to 1 is visible.
    /// </summary>
    public Image style1_image;
    public Text style1_content;

    public Image style2_image;
    public Text style2_content_1;
    public Text style2_content_2;
    public Text style2_content_3;

    public Image style3_image;
    public Text style3_content_1;
    public Text style3_content_2;
    public Text style3_content_3;
    public Text style3_content_4;

    public Image style4_image;
    public Text style4_content_1;
    public Text style4_content_2;

    public Image style5_image;
    public Text style5_content_1;

    public Image style6_image;
    public Text style6_content_1;

    public Image style7_image;
    public Text style7_content_1;
    public Text style7_content_2;
    public Text style7_content_3;
    public Text style7_content_4;

    public CanvasGroup styleGroup1;
    public CanvasGroup styleGroup2;
    public CanvasGroup styleGroup3;
    public CanvasGroup styleGroup4;
    public CanvasGroup styleGroup5;
    public CanvasGroup styleGroup6;
    public CanvasGroup styleGroup7;

    /// <summary>
    /// 代替UI上的时间
    /// </summary>
    public Slider slider;

    /// <summary>
    /// Holds the last sprite loaded by show so TipsRotine can unload it after fading out; only one
    /// sprite is tracked at a time.
    /// </summary>
    private Sprite sprite;

    /// <summary>
    /// Shared elapsed-seconds counter reused by the fade-in, hold and fade-out loops in TipsRotine,
    /// each of which resets it to 0 first.
    /// </summary>
    private float time;

    /// <summary>
    /// 加载界面持续时间
    /// </summary>
    private float holdTime;

    /// <summary>
    /// Static, so listeners added from any scene stay subscribed across scene loads independently
    /// of this instance.
    /// </summary>
    public static StartGameEvent startGameEvt = new StartGameEvent();

    private void Awake()
    {
        instance = this;
        FitScreen();
        // Unity keeps this component's GameObject alive across scene loads, which TipsRotine
        // relies on because it keeps running after LoadSceneAsync replaces the scene.
        DontDestroyOnLoad(this);

    }

    /// <summary>
    /// 强行适配
    /// </summary>
    private void FitScreen()
    {

        float sc = Screen.width * 1f / Screen.height;//横屏情况下
        // Only CanvasScaler components present at Awake are adjusted; canvases created later keep
        // their own setting.
        CanvasScaler[] sca = FindObjectsOfType<CanvasScaler>();
        // The ratio 720/1280 is 0.5625. A 1536 by 2048 screen gives 0.75, which is greater, so the
        // match is 0.3, mostly toward width. A 1080 by 1920 screen gives exactly 0.5625, which is
        // not greater, so it matches height fully with 1.
        if (sc > 720f / 1280f)
        {

            foreach (CanvasScaler ca in sca)
            {
                ca.matchWidthOrHeight = 0.3f;
            }
        }
        else
        {
            foreach (CanvasScaler ca in sca)
            {
                ca.matchWidthOrHeight = 1;
            }
        }
    }

    // Use this for initialization
    void Start()
    {

        // float.Parse throws a FormatException when the tips time text is not a number, and
        // holdTime then stays at its default of 0.
        holdTime = float.Parse(MyInfoData.getTipsTime());
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        instance = null;

    }

    [ContextMenu("show")]
    public void show(int sceneIndex)
    {
        // Every group is hidden first, so a null tip or a style outside "1" to "7" leaves no
        // layout visible while the loading sequence still runs.
        styleGroup1.alpha = 0;
        styleGroup2.alpha = 0;
        styleGroup3.alpha = 0;
        styleGroup4.alpha = 0;
        styleGroup5.alpha = 0;
        styleGroup6.alpha = 0;
        styleGroup7.alpha = 0;

        // gameCount is persistent and is incremented before the lookup, so keys start at "1". With
        // gameCount 0 and three ordered tips, the first three calls show tips "1", "2" and "3".
        // From the fourth call on, tips come from the random path.
        if (GlobalPersistanceData.Instance.gameCount < MyInfoData.getTipsByOrderCount())
        {

            GlobalPersistanceData.Instance.gameCount += 1;
            TipsByOrder tipsByOrder = MyInfoData.getTipsByOrder(GlobalPersistanceData.Instance.gameCount + "");
            if (tipsByOrder != null)
            {
                // Style is compared as a string. Each branch shows its group even if the sprite
                // fails to load, but sets the image and texts only when Resources.Load finds the
                // sprite.
                if (tipsByOrder.style == "1")
                {
                    styleGroup1.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style1_image.sprite = sprite;
                        style1_content.text = MainMenuUICtrl.getContentTxt(tipsByOrder.content);
                    }
                }
                else if (tipsByOrder.style == "2")
                {
                    styleGroup2.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style2_image.sprite = sprite;
                        // The content text is split on underscores, one piece per label in order:
                        // "A_B_C" fills labels 1 to 3. Pieces beyond the label count are ignored,
                        // and a label with no piece keeps its earlier text.
                        string[] st = MainMenuUICtrl.getContentTxt(tipsByOrder.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style2_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style2_content_2.text = st[j];
                            }
                            else if (j == 2)
                            {
                                style2_content_3.text = st[j];
                            }
                        }
                    }
                }
                else if (tipsByOrder.style == "3")
                {
                    styleGroup3.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style3_image.sprite = sprite;
                        // Style 3 takes up to four pieces; with "A_B" only labels 1 and 2 change.
                        string[] st = MainMenuUICtrl.getContentTxt(tipsByOrder.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style3_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style3_content_2.text = st[j];
                            }
                            else if (j == 2)
                            {
                                style3_content_3.text = st[j];
                            }
                            else if (j == 3)
                            {
                                style3_content_4.text = st[j];
                            }
                        }
                    }
                }
                else if (tipsByOrder.style == "4")
                {
                    styleGroup4.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style4_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tipsByOrder.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style4_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style4_content_2.text = st[j];
                            }
                        }
                    }
                }
                else if (tipsByOrder.style == "5")
                {
                    styleGroup5.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style5_image.sprite = sprite;
                        // Styles 5 and 6 have a single label, so only the text before the first
                        // underscore is shown.
                        string[] st = MainMenuUICtrl.getContentTxt(tipsByOrder.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style5_content_1.text = st[j];
                            }
                        }
                    }
                }
                else if (tipsByOrder.style == "6")
                {
                    styleGroup6.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style6_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tipsByOrder.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style6_content_1.text = st[j];
                            }
                        }
                    }
                }
                else if (tipsByOrder.style == "7")
                {
                    styleGroup7.alpha = 1;
                    sprite = Resources.Load<Sprite>(tipsByOrder.sprite);
                    if (sprite != null)
                    {
                        style7_image.sprite = sprite;
                        // Style 7 takes up to four pieces, like style 3.
                        string[] st = MainMenuUICtrl.getContentTxt(tipsByOrder.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style7_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style7_content_2.text = st[j];
                            }
                            else if (j == 2)
                            {
                                style7_content_3.text = st[j];
                            }
                            else if (j == 3)
                            {
                                style7_content_4.text = st[j];
                            }
                        }

                    }
                }
            }
        }
        else
        {
            // Same style dispatch as the ordered path, fed from a TipsByRandom entry; gameCount is
            // not changed on this path.
            TipsByRandom tbr = MyInfoData.getTipsByRandom();
            if (tbr != null)
            {
                if (tbr.style == "1")
                {
                    styleGroup1.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style1_image.sprite = sprite;
                        style1_content.text = MainMenuUICtrl.getContentTxt(tbr.content);
                    }
                }
                else if (tbr.style == "2")
                {
                    styleGroup2.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style2_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tbr.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style2_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style2_content_2.text = st[j];
                            }
                            else if (j == 2)
                            {
                                style2_content_3.text = st[j];
                            }
                        }
                    }
                }
                else if (tbr.style == "3")
                {
                    styleGroup3.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style3_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tbr.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style3_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style3_content_2.text = st[j];
                            }
                            else if (j == 2)
                            {
                                style3_content_3.text = st[j];
                            }
                            else if (j == 3)
                            {
                                style3_content_4.text = st[j];
                            }
                        }
                    }
                }
                else if (tbr.style == "4")
                {
                    styleGroup4.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style4_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tbr.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style4_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style4_content_2.text = st[j];
                            }
                        }
                    }
                }
                else if (tbr.style == "5")
                {
                    styleGroup5.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style5_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tbr.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style5_content_1.text = st[j];
                            }
                        }
                    }
                }
                else if (tbr.style == "6")
                {
                    styleGroup6.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style6_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tbr.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style6_content_1.text = st[j];
                            }
                        }
                    }
                }
                else if (tbr.style == "7")
                {
                    styleGroup7.alpha = 1;
                    sprite = Resources.Load<Sprite>(tbr.sprite);
                    if (sprite != null)
                    {
                        style7_image.sprite = sprite;
                        string[] st = MainMenuUICtrl.getContentTxt(tbr.content).Split('_');
                        for (int j = 0; j < st.Length; j++)
                        {
                            if (j == 0)
                            {
                                style7_content_1.text = st[j];
                            }
                            else if (j == 1)
                            {
                                style7_content_2.text = st[j];
                            }
                            else if (j == 2)
                            {
                                style7_content_3.text = st[j];
                            }
                            else if (j == 3)
                            {
                                style7_content_4.text = st[j];
                            }
                        }

                    }
                }
            }
        }
        // The string overload of StopCoroutine stops coroutines that were started by that name.
        // Calling show again therefore cancels a running sequence before starting a new one with
        // the new scene index.
        StopCoroutine("TipsRotine");
        StartCoroutine("TipsRotine", sceneIndex);
    }

    /// <summary>
    ///加载界面显示
    /// </summary>
    /// <returns></returns>
    IEnumerator TipsRotine(int index)
    {

        // The slider resets and input blocking turns on before the fade, so the screen catches
        // touches from its first visible frame.
        time = 0;
        slider.value = 0;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        // Fades in over 0.2 seconds of frame time. When time lands within 0.001 of 0.2, the snap
        // sets it to exactly 0.2, so alpha becomes exactly 1.
        while (time < 0.2f)
        {
            time += Time.deltaTime;//淡入
            if (Mathf.Abs(time - 0.2f) <= 0.001f)
            {
                time = 0.2f;
            }
            canvasGroup.alpha = time / 0.2f;
            yield return null;
        }

        // The load starts only after the screen is fully opaque. The returned operation is not
        // kept, so activation is not held back.
        SceneManager.LoadSceneAsync(index);

        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        // Scene index 0 skips both the GameCtrl wait and both event calls.
        if (index != 0)
        {
            // GameCtrl.instance becoming non-null is taken as the sign that the loaded scene is
            // running; the false event then fires while the screen still covers it.
            while (GameCtrl.instance == null)
            {
                yield return null;
            }
            yield return null;
            yield return null;
            startGameEvt.Invoke(false);
        }

        // Moves the slider from 0 to 1 over holdTime seconds: with holdTime 3 it reads 0.5 after
        // about 1.5 seconds. If holdTime is 0, the loop does not run.
        time = 0;
        while (time < holdTime)
        {
            time += Time.deltaTime;
            if (Mathf.Abs(time - holdTime) <= 0.001f)
            {
                time = holdTime;
            }
            slider.value = time / holdTime;
            yield return null;
        }
        yield return new WaitForSeconds(0.5f);

        // Mirrors the fade-in, taking alpha from 1 to 0 over 0.2 seconds.
        time = 0;
        while (time < 0.2f)
        {
            time += Time.deltaTime;//淡出
            if (Mathf.Abs(time - 0.2f) <= 0.001f)
            {
                time = 0.2f;
            }
            canvasGroup.alpha = 1f - time / 0.2f;
            yield return null;
        }

        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        // Unloads the tip sprite used for this sequence, then clears the field so a later run does
        // not unload the same asset again.
        if (sprite != null)
        {

            Resources.UnloadAsset(sprite);
        }
        sprite = null;
        yield return null;
        yield return null;
        // The true event comes two frames after the screen stops blocking input, marking the end
        // of the loading screen for this scene.
        if (index != 0)
        {
            startGameEvt.Invoke(true);
        }


    }
}
/// <summary>
/// UnityEvent with one bool. TipsRotine raises it with false when the new scene's GameCtrl exists
/// and with true after the fade-out.
/// </summary>
public class StartGameEvent : UnityEngine.Events.UnityEvent<bool>
{ }
