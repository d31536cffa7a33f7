/*
 * Once in Start, updates login rewards and a consecutive-login streak from the hours since the
 * stored login time. Each frame, it then recomputes the time left until 24 hours after that time.
 */
using System;
using UnityEngine;
/// <summary>
/// -------------------
/// 累计登录的控制器
/// --------------------
/// </summary>
public class LogicAccDayCtrl : MonoBehaviour
{

    public static LogicAccDayCtrl instance;
    //礼包倒计时
    public TimeSpan GiftTimeSp;
    private DateTime NextDate;//下次可以领取的时间


    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Reads the stored time before the block below replaces it.
        if ((float)(DateTime.Now - MyAchievementData.Instance.MyLoginTime.Value).TotalHours >= 24)
        {
            //24小时之后再登录
            MyAchievementData.SetNewGiftPackge(true);
            MyAchievementData.AddLoginDay(1);
            MyAchievementData.SetShareAward(true);
        }

        if (MyAchievementData.Instance.MyAccLoginDay.Value == 0)
        {
            MyAchievementData.AddMyAccLoginDay(1);
            MyAchievementData.SetMyLoginTime(DateTime.Today);
        }
        else
        {
            TimeSpan neet = DateTime.Now - MyAchievementData.Instance.MyLoginTime.Value;
            // Times are stored as midnight via DateTime.Today. After a login on day D, 10:00 on
            // D+1 is 34 hours and extends the streak. 10:00 on D+2 is 58 hours and resets it to 1.
            if ((float)neet.TotalHours >= 24 && (float)neet.TotalHours < 48)
            {
                //如果大于24小时则可以领取，否则返回
                MyAchievementData.AddMyAccLoginDay(1);
                MyAchievementData.SetMyLoginTime(DateTime.Today);
            }
            else if ((float)neet.TotalHours >= 48)
            {
                MyAchievementData.SetMyAccLoginDay(1);
                MyAchievementData.SetMyLoginTime(DateTime.Today);
            }
        }

        NextDate = MyAchievementData.Instance.MyLoginTime.Value.AddHours(24);
    }

    // Update is called once per frame
    void Update()
    {
        GiftTimeSp = NextDate - DateTime.Now;
    }

}
