/*
 * Runs timers and delayed actions as coroutines on one scene singleton. These are a tank-upgrade
 * countdown that fills two progress images and raises the upgrade-success event when it ends, a
 * general mm:ss countdown with a completion callback, delayed page display and delayed action
 * calls. The countdown coroutine handles are kept in fields so the matching stop method can end a
 * running countdown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using HW.Const;
using JALLATIX.UI;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MonoCtl : MonoSingleton<MonoCtl>
{
    /// <summary>
    /// Loops from remainTime down to 0 inclusive, waiting one second after each display. A start of
    /// 2 shows 00:02, 00:01 and 00:00, then raises the success event about three seconds later.
    /// With totaleTime 600, remainTime 450 and reduceTime 60, the plain fill is 150/600 = 0.25 and
    /// the ad fill is 210/600 = 0.35.
    /// </summary>
    IEnumerator TankUpgradePage_Timming(int tankId, Image timingImg, Image timingAdImg, Text timmingTxt, int remainTime, int totaleTime,int reduceTime)
    {
        while (remainTime >= 0)
        {
            timmingTxt.text = string.Format("{0}:{1}", (remainTime / 60).ToString().PadLeft(2, '0'), (remainTime % 60).ToString().PadLeft(2, '0'));
            timingImg.fillAmount = (float)(totaleTime - remainTime) / totaleTime;
            timingAdImg.fillAmount = (float)(totaleTime - remainTime + reduceTime) / totaleTime;
            yield return waitForSeconds;
            remainTime--;
        }

        GameEvent.eventTankUpgradeSuccess.Invoke(tankId, TankUpgradeState.UpgradeSuccess);
    }
    Coroutine TankUpgradePage_Timming_Coroutine;
    public void TankUpgradePage_StartTimming(int tankId, Image timingImg, Image timingAdImg, Text timmingTxt, int remainTime, int totaleTime, int reduceTime)
    {
        // Stops the previous tank countdown first, so a restart replaces the running countdown
        // instead of adding a second one that writes to the same images.
        MonoCtl.Instance.TankUpgradePage_Stop_Timming();
        TankUpgradePage_Timming_Coroutine = this.StartCoroutine(TankUpgradePage_Timming(tankId, timingImg, timingAdImg, timmingTxt, remainTime, totaleTime, reduceTime));
    }

    public void TankUpgradePage_Stop_Timming()
    {
        if (TankUpgradePage_Timming_Coroutine != null)
        {
            StopCoroutine(TankUpgradePage_Timming_Coroutine); 
        }
    }

    Coroutine timmingCoroutine;
    public void ShowPage<T>(float delayTime)where T : TTUIPage, new()
    {
        StartCoroutine(ShowPage_Cort<T>(delayTime));
    }
    private IEnumerator ShowPage_Cort<T>(float delayTime) where T : TTUIPage, new()
    {
        yield return new WaitForSeconds(delayTime);
        TTUIPage.ShowPage<T>();
    }
    public void StartTimming(float remainTime,Text timmingTxt,WaitForSeconds waitFor,Action callBack)
    {
        timmingCoroutine = StartCoroutine(_Timming(remainTime,timmingTxt,waitFor,callBack));
    }
    public void StopTimming()
    {
        if (timmingCoroutine != null)
        {
            StopCoroutine(timmingCoroutine);
        }
    }

    WaitForSeconds waitForSeconds = new WaitForSeconds(1);
    /// <summary>
    /// Decrements after each wait and fires callBack once the count reaches zero or less. A start
    /// of 2 shows 00:02, then 00:01, and calls back after two waits. Minutes and seconds come from
    /// the value cast to int.
    /// </summary>
    IEnumerator _Timming(float remainTime, Text timmingTxt, WaitForSeconds waitFor, Action callBack)
    {
        while (true)
        {
            timmingTxt.text = string.Format("{0}:{1}", ((int)remainTime / 60).ToString().PadLeft(2, '0'), ((int)remainTime % 60).ToString().PadLeft(2, '0'));
            yield return waitFor;
            remainTime--;
            if (remainTime <= 0)
            {
                if (callBack != null)
                {
                    callBack();
                }
                yield break;
            }
        }
    }
    public static new void SendEvent(IEnumerator mt)
    {
        if (mt != null)
        {
            Instance.StartCoroutine(mt);
        }
    }
    public void InvokeEvent(Action action, float invokeTime)
    {
        StartCoroutine(_InvokeEvent(action, invokeTime));
    }
    private IEnumerator _InvokeEvent(Action action, float invokeTime)
    {
        yield return new WaitForSeconds(invokeTime);
        if (action != null)
        {
            action();
        }
    }

    public List<TimingEvent> timingEvents;
}
