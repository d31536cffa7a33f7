using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.InteropServices;


/// <summary>
/// 游戏中弹出应用商店评价的管理
/// </summary>
public class UnityStoreKitMgr : MonoSingleton<UnityStoreKitMgr>
{
#if UNITY_IOS
    [DllImport("__Internal")]
    private static extern void _goComment();
#endif
    //开始计时
    bool isTiming;
    //计时到了
    bool isArriveTime = false;
    //已经弹出了评论  只弹出一次（万一玩家没评论呢？文字提示 哄哄他）
    bool hasShowComment = false;
    //今天已经弹过了
    bool hasShowCommentToday =false;
    //上一次玩游戏的时间
    DateTime lastPlayTimeStoreKit;

    public void Init()
    {
        isTiming = false;
        isArriveTime = false;
        hasShowComment = false;

        //有key 表示玩家点击过 或者 tj反馈图标按钮
        hasShowComment= Singleton<TjTools>.Instance.LoadES2("hasShowComment", false);
        if (hasShowComment || hasShowCommentToday)
            return;

        lastPlayTimeStoreKit = Singleton<TjTools>.Instance.LoadES2("lastPlayTimeStoreKit",System.DateTime.Now);
        if(System.DateTime.Now.Year>lastPlayTimeStoreKit.Year
            || System.DateTime.Now.Month > lastPlayTimeStoreKit.Month
            || System.DateTime.Now.Day > lastPlayTimeStoreKit.Day)
        {
            isTiming = true;
        }

        if (isTiming)
        {
            StartCoroutine(Timming());
        }
    }

    IEnumerator Timming()
    {
        yield return new WaitForSeconds(5 * 60);
        isArriveTime = true;
    }

    public void GoToCommnet()
    {
    }

    private void OnDestroy()
    {
        if (!ES2.Exists("lastPlayTimeStoreKit"))
            ES2.Save(lastPlayTimeStoreKit, "lastPlayTimeStoreKit");
        
    }

    public void GoComment()
    {
        hasShowComment = true;
        ES2.Save(hasShowComment, "hasShowComment");
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
    }
}
