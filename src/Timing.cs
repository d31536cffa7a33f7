/*
 * Plays a start-of-match countdown on a UI Image. It turns off the AI attack and move flags on
 * TestCtrl, then shows 3, 2 and 1 one second apart, each with a tick sound and a pop tween,
 * followed by a GO object. It then turns the AI flags back on, raises the timing-end event and
 * destroys its parent after a delay. PlayTimingAni is started from Start and launches ChangeImg
 * for each step. ChangeImg either swaps in a sprite from the UI/timing/ resources folder or shows
 * the GO object.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Timing : MonoBehaviour {

    public static bool isMove = false;

    public GraphicRaycaster raycast;
    GameObject goObj;
    Image timmingImg;
    float timmer=0;
    float dis = 100;
    string path ;
    void Start()
    {
        dis = 100;
        path = "UI/timing/";
         timmingImg = GetComponent<Image>();
        timmingImg.enabled = false;
        goObj = transform.Find("GO").gameObject;
        Text[] texts = goObj.GetComponentsInChildren<Text>();
        foreach(var t in texts)
        {
            // Every Text under GO gets the same localized string, looked up by key.
            t.text = MainMenuUICtrl.getContentTxt("122");
        }
        StartCoroutine(PlayTimingAni());
    }
    
    // Update is called once per frame
    void Update () {
    }
    IEnumerator PlayTimingAni()
    {
        // Waits one frame before changing the TestCtrl flags.
        yield return 0;
        TestCtrl.instance.ai攻击 = false;
        TestCtrl.instance.ai移动 = false;
        yield return new WaitForSeconds(0.5f);
        timmingImg.enabled = true;
        StartCoroutine(ChangeImg("3"));
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second, GlobalPersistanceData.Instance.SFXVolume);
        yield return new WaitForSeconds(1f);
        StartCoroutine(ChangeImg("2"));
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second, GlobalPersistanceData.Instance.SFXVolume);
        yield return new WaitForSeconds(1f);
        StartCoroutine(ChangeImg("1"));
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second, GlobalPersistanceData.Instance.SFXVolume);
        yield return new WaitForSeconds(1f);
        StartCoroutine(ChangeImg("GO"));
        // Turns off raycasting on this UI once GO shows, so it stops taking pointer input.
        raycast.enabled = false;
        MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.go, GlobalPersistanceData.Instance.SFXVolume);
        yield return new WaitForSeconds(1f);
        // The parent is destroyed four seconds later, while the image is hidden right away.
        Destroy(transform.parent.gameObject, 4f);
        timmingImg.gameObject.SetActive(false);
        TestCtrl.instance.ai攻击 = true;
        TestCtrl.instance.ai移动 = true;
        GameEvent.eventTimming.Invoke(TimingState.End);


        // In guidance mode, also signals that guidance finished and shows the crown on the
        // ChartCtrl found in the scene.
        if (GlobalPersistanceData.isGuidance)
        {
            GameEvent.evtGameGuidance.Invoke(GuidanceState.OnGuidFinish);
            FindObjectOfType<ChartCtrl>().SetIsShowCrown(true);
            yield return new WaitForSeconds(3f);
            MyLog.DebugLog("设置为false", MyLog.LogColor.blue);
        }

    }
    void setBool()
    {
        isMove = false;
    }
    IEnumerator ChangeImg(string imgName)
    {
        // Any name other than "GO" loads the matching sprite; "GO" hides the image and shows the
        // child object instead.
        if (imgName != "GO")
        {
            timmingImg.sprite = Resources.Load<Sprite>(path + imgName);
            timmingImg.enabled = true;
            goObj.SetActive(false);
        }
        else
        {
            timmingImg.enabled = false;
            goObj.SetActive(true);
        }

        // Resets to the sprite's native size at double scale, then tweens to 1, up to 1.2 and back
        // to 1, 0.15 seconds each.
        timmingImg.SetNativeSize();
        timmingImg.transform.localScale = Vector3.one * 2;
        timmingImg.transform.DOScale(1f, 0.15f);
        yield return new WaitForSeconds(0.15f);
        timmingImg.transform.DOScale(1.2f, 0.15f);
        yield return new WaitForSeconds(0.15f);
        timmingImg.transform.DOScale(1f, 0.15f);
    }
}
