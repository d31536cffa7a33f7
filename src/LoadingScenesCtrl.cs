/*
 * Drives a loading screen that stays hidden until Show is called with a scene build index. Once
 * shown, it eases a progress bar toward full and animates a dotted loading label every frame. The
 * scene load itself starts only when LoadingTxt raises its static finish event, which runs
 * Loading. Loading loads the scene asynchronously with activation held back. Update releases
 * activation once the bar has reached 95 percent, so the scene switches only after Show, the
 * finish event and a nearly full bar.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;
using GameDataEditor;
using LitJson;
using DG.Tweening.Core;
public class LoadingScenesCtrl : MonoBehaviour
{
    public static LoadingScenesCtrl instance;
    public Image tankImg;//坦克图片
    public Image sliderImg;//滑动条
    public CanvasGroup canvasGroup;//加载界面
    public Transform smokeParticle;//烟雾特效
    public Text laodingTxt;//loading文字

    public Text tipTxt;//tips文字
    AsyncOperation operate;//异步加载

    /// <summary>
    /// Counts Update calls while shown, not seconds; with disTime at 50 the label shows one, two,
    /// then three dots over 150 frames and then starts again.
    /// </summary>
    float timmer;
    float disTime;
    bool isShow;
    bool isLoading;//防止点两次
    float tempTimer;//计时器
    float isLoadingScenes;//第一次进入游戏显示loading界面用
    int scenesIndex;//场景Index
    string loadingStr;

    public LoadingTxt loadingTxt;//选择盘子下落后出现loading文字
    private int tipId;//tip提示内容
    int[] tips = new int[] { 299, 301, 302, 303, 304, 305, 306, 307 };//可能出现的Tip内容
    /// <summary>
    /// Starts fully transparent and not catching input, and hooks Loading to the static finish
    /// event; OnDestroy unhooks it so a destroyed instance is not called.
    /// </summary>
    private void Awake()
    {
        instance = this;
        canvasGroup.alpha = 0;
        timmer = 0;
        tempTimer = 0;
        disTime = 50;
        isLoading = false;
        isShow = false;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
        sliderImg.fillAmount = 0;

        smokeParticle.gameObject.SetActive(false);//特效隐藏

        LoadingTxt.loadingFinishEvent.AddListener(Loading);
    }

    /// <summary>
    /// 展示Loading界面
    /// </summary>
    /// <param name="_sceneIndex"></param>
    public void Show(int _sceneIndex)
    {
        MonoSingleton<AudioController>.Instance.BGMPlay(AudioName.Settlementout, GlobalPersistanceData.Instance.SFXVolume);
        Debug.LogError("scenes:" + _sceneIndex);
        // The int overload of Random.Range excludes its upper bound, so the index runs 0 to 7 and
        // any of the eight tip ids can be picked.
        tipId = tips[Random.Range(0, tips.Length)];
        tipTxt.text = MainMenuUICtrl.getContentTxt(tipId.ToString());

        loadingTxt.Show();//选择盘子下落后出现loading文字
        tankImg.sprite = SimpleLoader.LoadTankIcon("2005");

        tankImg.gameObject.SetActive(false);
        GameObject pre = (GameObject)Instantiate(SimpleLoader.LoadPrefab("circle"), this.transform);
        pre.transform.localPosition = new Vector3(0, -26, 0);
        pre.transform.localScale = Vector3.one * 0.6f;

        MyLog.DebugLog("show scene:" + _sceneIndex, MyLog.LogColor.blue);
        isShow = true;        //防止点击返回键跳出该界面
        AndroidBack.instance.ClearStack();
        scenesIndex = _sceneIndex;
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;

        //loading内容

        loadingStr = MainMenuUICtrl.getContentTxt("297");
    }
    private void Update()
    {
        if (!isShow)
        {
            return;
        }
        timmer++;//计时器
        // Each frame closes a Time.deltaTime share of the remaining gap, so the bar approaches 1
        // without reaching it; at 60 fps that is about 1.7 percent per frame, reaching 0.95 after
        // roughly three seconds.
        sliderImg.fillAmount = Mathf.Lerp(sliderImg.fillAmount, 1, Time.deltaTime);//进度条渐变

        if (!isLoading)//未开始加载场景不显示下面的名称
        {
            if (timmer < disTime)
            {

                laodingTxt.text = loadingStr + ".";
            }
            else if (timmer < 2 * disTime)
            {
                laodingTxt.text = loadingStr + "..";
            }
            else if (timmer < 3 * disTime)
            {
                laodingTxt.text = loadingStr + "...";
            }
            else
            {
                timmer = 0;
            }
        }

        // operate stays null until loadScene has waited a frame and started the load, so a full
        // bar alone activates nothing; once both hold, the bar is snapped to full and the waiting
        // scene may switch in.
        if (operate != null && sliderImg.fillAmount >= 0.95f)
        {

            sliderImg.fillAmount = 1;//这样做进度条才能全满
            operate.allowSceneActivation = true;
        }
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    private void Loading()
    {
        StartCoroutine(loadScene(scenesIndex));//加载场景
        isLoading = true;
        laodingTxt.text = MainMenuUICtrl.getContentTxt("308");//文字变为Entering
    }

    /// <summary>
    /// 加载关卡
    /// </summary>
    /// <param name="index">关卡Index</param>
    /// <returns></returns>
    IEnumerator loadScene(int index)
    {
        yield return new WaitForEndOfFrame();

        //异步加载
        operate = SceneManager.LoadSceneAsync(index);
        // With activation off the load continues in the background, but the current screen stays
        // up until Update allows the switch.
        operate.allowSceneActivation = false;

        yield return operate;//异步加载

    }
    private void OnDestroy()
    {
        LoadingTxt.loadingFinishEvent.RemoveListener(Loading);
    }
}
