/*
 * Collects a trail of flow event IDs, each with the seconds since the previous event, and posts it
 * as a form to an analytics endpoint. AddFlowData appends "id|seconds_" pieces to lastVaule and
 * moves it into flowList, numbered, once the next piece would reach maxVauleLen characters; its
 * first call also updates a launch counter in PlayerPrefs. PostEventFlow sends the device ID, day
 * count, launch count and joined trail when the app loses focus after at least five seconds in
 * focus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.Networking;
using System.Text;

public class FlowAnalytics : MonoBehaviour
{

    public static List<string> flowList;
    public static string lastVaule = string.Empty;

    private string str;
    public static FlowAnalytics Instance;
    public static long lastTimeSec;
    public static int maxVauleLen = 200;


    /// <summary>
    /// The first instance becomes Instance, and any later one destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            Instance = this;
        }
    }

    public void GA_EVENT_GAME_FLOW(string flow)
    {
    }

    /// <summary>
    /// 增加游戏流程数据，新账号才进行采集
    /// </summary>
    /// <param name="flow">事件ID</param>
    public void AddFlowData(string flow)
    {
        // The first call creates flowList and sets launchTimes. If no day is stored, or the stored
        // day is more than 24*3600 seconds before today, the count resets to 0 and today is
        // stored. Otherwise it becomes the stored count plus one, so a stored day exactly one day
        // earlier still counts up.
        if (flowList == null)
        {
            flowList = new List<string>();
            var launchTimesDay = PlayerPrefs.GetString("launchTimesDay");
            if (string.IsNullOrEmpty(launchTimesDay) || (!string.IsNullOrEmpty(launchTimesDay) && (Utilities.TotalSeconds(DateTime.Today) - (long.Parse(launchTimesDay))) > 24 * 3600))
            {
                launchTimes = 0;
                PlayerPrefs.SetString("launchTimesDay", Utilities.TotalSeconds(DateTime.Today).ToString());
            }
            else
            {
                launchTimes = PlayerPrefs.GetInt("flowlaunchTimes", 0) + 1;
            }
            PlayerPrefs.SetInt("flowlaunchTimes", launchTimes);
        }

        //时间间隔
        long intervals = 0;
        // The first event gets an interval of 0, and each later one gets the seconds since the
        // previous call.
        if (lastTimeSec != 0)
        {
            intervals = (long)(Utilities.TotalSeconds(System.DateTime.UtcNow) - lastTimeSec);
        }
        lastTimeSec = Utilities.TotalSeconds(System.DateTime.UtcNow);

        string newVaule = flow + "|" + intervals + "_";

        // Example: if lastVaule has 195 characters and newVaule is "ra|3_" (5 characters), the
        // total is 200, so lastVaule is stored as "0_" plus its text when flowList is empty. Then
        // lastVaule restarts with "ra|3_".
        if ((lastVaule.Length + newVaule.Length) >= maxVauleLen)
        {
            flowList.Add(flowList.Count + "_" + lastVaule);
            lastVaule = newVaule;
        }
        else
        {
            lastVaule += newVaule;
        }
    }

    /// <summary>
    /// 采集数据发送服务器
    /// </summary>
    public void PostEventFlow()
    {
        // Nothing is sent before AddFlowData has run once, or when both the stored chunks and the
        // open chunk are empty.
        if (flowList == null) { return; }
        if ((flowList.Count <= 0) && (lastVaule.Length <= 0)) { return; }

        string deviceid = PlayerPrefs.GetString("StepLogUserId");
        string timestamp = PlayerPrefs.GetString("LoginDayTime");
        // A random nine-digit ID from 100000000 to 999999999 is created once and reused from
        // PlayerPrefs.
        if (string.IsNullOrEmpty(deviceid))
        {
            deviceid = UnityEngine.Random.Range(100000000, 1000000000).ToString();
            PlayerPrefs.SetString("StepLogUserId", deviceid);
        }
        if (string.IsNullOrEmpty(timestamp))
        {
            timestamp = Utilities.TotalSeconds(DateTime.Today).ToString();//当前时间的总秒数，格式化为int64
            PlayerPrefs.SetString("LoginDayTime", timestamp);
        }

        // Whole days since the first stored login day; a day stored three days ago gives 3.
        int daycount = (int)((Utilities.TotalSeconds(DateTime.Today) - (long.Parse(timestamp))) / (24 * 3600));
        StartCoroutine(LogEventProcess(deviceid, daycount, launchTimes, flowList));
    }

    [HideInInspector]
    public int launchTimes;

    IEnumerator LogEventProcess(string deviceid, int daycount, int opencount, List<string> data)
    {
        string url = "http://console.analytics.example/event/user_behavior";
        WWWForm form = new WWWForm();
        form.AddField("device_id", deviceid);
        form.AddField("day_count", daycount);
        form.AddField("app_id", Config_IOS.APP_ID);
        form.AddField("open_count", launchTimes);

        string str = string.Empty;
        // Each stored chunk is followed by a comma, and the open lastVaule chunk comes last.
        for (int i = 0; i < data.Count; i++)
        {
            str = str + data[i] + ",";
        }
        str += lastVaule;

        form.AddField("parameters", str);
        WWW www = new WWW(url, form);
        yield return www;
        string result = www.text;

    }
    private DateTime startTime;
    private void OnApplicationFocus(bool hasFocus)
    {
        // When GA_Flow_Switch is 0, nothing is posted.
        if (AdMgr.GA_Flow_Switch == 0) return;
        {
            if (!hasFocus)
            {
                // Posts only if focus was held for at least 5 seconds since the last gain.
                if ((DateTime.Now - startTime).TotalSeconds >= 5)
                {
                    Debug.LogError("OnApplicationPause:" + 1111);
                    PostEventFlow();
                }
            }
            else
            {
                startTime = DateTime.Now;
            }
        }
    }
}
