/*
 * Waits for a rewarded video while the no-fill panel is shown. OnEnable polls every 0.4 seconds
 * and, once a video is playable, runs the static callBack and hides the parent NetWork; a 5 second
 * timer instead falls back to the no-network panel if offline, or shows the tip for 1 second
 * before hiding. OnDisable disposes both subscriptions.
 */
using UnityEngine;
using System;
using UniRx;

public class NoFill : MonoBehaviour
{

    public static Action callBack;
    bool isOnEnable;
    IDisposable disposable;
    IDisposable timerDisposable;
    GameObject ani;
    public GameObject tip;
    void Awake()
    {
        ani = Instantiate(SimpleLoader.LoadPrefab("adLoadingAni"), transform);
        ani.transform.localPosition = new Vector3(-73, 30, 0);
    }

    void OnEnable()
    {
        ani.SetActive(true);
        tip.SetActive(false);
        disposable = Observable.Interval(TimeSpan.FromSeconds(0.4f)).Subscribe(_ =>
        {
            // While offline with either of these ad channels, polling keeps waiting without
            // checking whether a video is ready.
            if (Application.internetReachability == NetworkReachability.NotReachable&&
                (AdMgr.adChannel == AdChannel.upltv||AdMgr.adChannel==AdChannel.admob))
            {
                return;
            }
            if (IAP_Ad.IsVideoADPlayable.Value)
            {
                if (callBack != null)
                {
                    callBack();
                }
                transform.parent.GetComponent<NetWork>().Hide();
            }
        });

        timerDisposable = Observable.Timer(TimeSpan.FromSeconds(5)).Subscribe(_ =>
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                NetWork.Instance.ShowNoNet();
            }
            else
            {
                tip.SetActive(true);
                ani.SetActive(false);
                // Reassigning timerDisposable lets OnDisable dispose this inner timer.
                timerDisposable = Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(x=>{
                    NetWork.Instance.Hide();
                });
            }
        });
    }

    void OnDisable()
    {
        disposable.Dispose();
        timerDisposable.Dispose();
    }

}
