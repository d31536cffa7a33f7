/*
 * Decides when the subscription panel opens by itself on entering the main menu. It keeps saved
 * counters for the first launch time, the number of shows, the last show time and whether the
 * sign-in panel has appeared. Init must run before OnOpenMainGame, and it reloads these values,
 * marks whether the panel already appeared today and resets the daily gift-package flag on a new
 * day. The panel then opens at most once a day and at most five times in all, only for
 * non-subscribers and only after more than 300 seconds of the session.
 */
using System;
using System.Collections;
using UnityEngine;
using JALLATIX.UI;

public class SubscriptionCtrl : MonoSingleton<SubscriptionCtrl>
{
    /// <summary>
    /// Seconds after openGameTime before the first show. showTime2 applies to shows two to five.
    /// </summary>
    float showTime1 = 300f;

    float showTime2 = 300f;

    /// <summary>
    /// Saved on the first Init and only loaded after that.
    /// </summary>
    public DateTime firstOpenGameTime;

    string firstOpenGameTimeKey = "fistOpenGameTimeKey";

    /// <summary>
    /// 今天是否已经展示过
    /// </summary>
    public static bool subIsShowToday;

    /// <summary>
    /// 今天是否已经展示过
    /// </summary>
    bool isShowToday;

    /// <summary>
    /// 订阅展示次数
    /// </summary>
    int subShowTime;

    /// <summary>
    /// 上次展示订阅的时间
    /// </summary>
    DateTime lastShowSubTime;

    //玩家打开游戏时间
    DateTime openGameTime;

    /// <summary>
    /// SubscribCtrl writes this from its reactive state. While it is true, no automatic show
    /// happens.
    /// </summary>
    public static bool isSubcrib;


    public bool isShowSigned;


    public void Init()
    {
        if (ES2.Exists(firstOpenGameTimeKey))
        {
            firstOpenGameTime = ES2.Load<DateTime>(firstOpenGameTimeKey);

        }
        else
        {
            firstOpenGameTime = DateTime.Now;
            ES2.Save<DateTime>(firstOpenGameTime, firstOpenGameTimeKey);
        }
        subIsShowToday = false;
        openGameTime = DateTime.Now;
        lastShowSubTime = Singleton<TjTools>.Instance.LoadES2("lastShowSubTime", default(DateTime));
        subShowTime = Singleton<TjTools>.Instance.LoadES2("subShowTime", 0);
        isShowSigned = Singleton<TjTools>.Instance.LoadES2("isShowSigned", false);

        // Compares calendar fields only, so a show late one evening makes the panel eligible again
        // just after midnight. A default never-shown value does not match today.
        if (DateTime.Now.Year == lastShowSubTime.Year && DateTime.Now.Month == lastShowSubTime.Month
            && DateTime.Now.Day == lastShowSubTime.Day)
        {
            isShowToday = true;
        }
        else
        {
            isShowToday = false;
        }

        //跨天刷新一下每个月第一次余额不足的礼包展示
        if (DateTime.Now.Year > Singleton<TjTools>.Instance.LoadES2("lastPlayTime", default(DateTime)).Year ||
            DateTime.Now.Month > Singleton<TjTools>.Instance.LoadES2("lastPlayTime", default(DateTime)).Month ||
            DateTime.Now.Day > Singleton<TjTools>.Instance.LoadES2("lastPlayTime", default(DateTime)).Day)
        {
            // Reached when the current year, month or day number is greater than the one saved
            // under lastPlayTime. Otherwise the saved flag is restored.
            GiftPackageCtrl.isShowTodayGiftPackage = false;
        }
        else
        {
            GiftPackageCtrl.isShowTodayGiftPackage = Singleton<TjTools>.Instance.LoadES2("isShowTodayGiftPackage", false);
        }
    }

    public void OnOpenMainGame()
    {
        // 判断是否打开升级界面
        // 方法起始做判断
        if (MainMenuUICtrl.isShowUpgradePage)
        {
            // A pending upgrade page takes priority and ends the call, so no subscription check
            // happens on that entry.
            TTUIPage.ShowPage<TankUpgradePage>(GlobalPersistanceData.MyCurrentTankID);
            MainMenuUICtrl.isShowUpgradePage = false;
            return;
        }

        if (isShowToday || isSubcrib || MainMenuUICtrl.isShowLockAni) return;

        Debug.Log("订阅：" + Singleton<TjTools>.Instance.GetSeconds(openGameTime, DateTime.Now) + "  sub:" + subShowTime);

        switch (subShowTime)
        {
            case 0:
                if (Singleton<TjTools>.Instance.GetSeconds(openGameTime, DateTime.Now) > showTime1)
                {
                    // On the first eligible entry, the sign-in panel can take the slot once ever,
                    // when AdMgr.isShowSign is 1. subShowTime stays 0, so the next eligible entry
                    // opens the subscription panel.
                    if (!isShowSigned && AdMgr.isShowSign == 1)
                    {
                        SignAwardCtrl.Show();
                        isShowSigned = true;
                        ES2.Save(true, "isShowSigned");
                    }
                    else
                    {
                        Show();
                    }

                }
                break;
            case 1:
            case 2:
            case 3:
            case 4:
                if (Singleton<TjTools>.Instance.GetSeconds(openGameTime, DateTime.Now) > showTime2)
                {
                    Show();
                }
                break;
        }
    }

    void Show()
    {
        StartCoroutine(_Show());
    }

    IEnumerator _Show()
    {
        // Waits 0.6 seconds before opening. The counters are saved only after the panel opens, and
        // isShowToday then blocks more shows until Init sees a new day.
        yield return new WaitForSeconds(0.6f);
        GameObject.FindObjectOfType<SubscribCtrl>().Show();
        Debug.LogError("展示订阅界面");
        lastShowSubTime = DateTime.Now;
        subShowTime++;
        ES2.Save(subShowTime, "subShowTime");
        ES2.Save(lastShowSubTime, "lastShowSubTime");
        isShowToday = true;
    }
}
