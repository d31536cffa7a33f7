/*
 * Gathers device details through an Android Java helper class and posts analytics events to
 * HwConst.BaseAnalyticsUrl as form data. An event is sent at once when the network is reachable,
 * device info has been read and a device id exists. Otherwise it is queued in analyitcDatas, and
 * Update sends queued events once those conditions hold. Focus changes produce a session-length
 * event when the app goes to the background, and a launch event on the first return to the
 * foreground or after at least 300 seconds since the last one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserAttribute : MonoBehaviour
{
    /// <summary>
    /// Starts as "-1" and is replaced by the Java GetCountry result in GetDeviceInfo.
    /// </summary>
    private string country = "-1";
    public static string app_version = string.Empty;
    private string device_type;
    private string device_size;
    private string device_model;
    private string platform_version;
    private string language;

    public string device_id;
    private string appid;
    private string appkey;

    public List<AnalyitcData> analyitcDatas;
    /// <summary>
    /// Time of the last focus change; the background event measures the foreground span from it.
    /// </summary>
    private DateTime usertime = new DateTime();

    private DateTime startTime;
    public static UserAttribute _instance
    {
        get
        {
            // Creates the host object on first access and keeps it across scene loads.
            // AddComponent runs Awake at once, so device info is read during this first call.
            if (instance==null)
            {
                GameObject obj = new GameObject();
                obj.name = "UserAttribute";
                obj.transform.position = Vector3.zero;
                instance = obj.AddComponent<UserAttribute>();
                DontDestroyOnLoad(obj);
            }
            return instance;
        }
    }
    private static UserAttribute instance;

    private void Awake()
    {

        appid = Config_Android.APP_ID;
        appkey = Config_Android.APP_KEY;

        analyitcDatas = new List<AnalyitcData>();

        startTime = DateTime.Now;

        GetDeviceInfo();

        // The id saved in PlayerPrefs is reused. Only when it is missing or empty is one fetched
        // from the Java getUniqueId call and saved for later launches.
        device_id = PlayerPrefs.GetString("HwAnalyticsID");     // 先取本地保存的

        if (string.IsNullOrEmpty(device_id))
        {
            //设备ID 必需要告诉给把
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject mContext = jo.Call<AndroidJavaObject>("getApplicationContext");     //获取Context
            AndroidJavaClass jcHA = new AndroidJavaClass("com.hwanalytics.HwAnalyticsTools");
            device_id = jcHA.CallStatic<string>("getUniqueId", mContext);

            PlayerPrefs.SetString("HwAnalyticsID", device_id);     // 随机生成唯一ID 保存到本地
        }
    }


    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Queries the Java helper on every call and returns its result without storing it in the
    /// country field.
    /// </summary>
    public string GetCountryCode()
    {
        string countryCode = string.Empty;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject mContext = jo.Call<AndroidJavaObject>("getApplicationContext");     //获取Context
        AndroidJavaClass jcHA = new AndroidJavaClass("com.hwanalytics.HwAnalyticsTools");

        countryCode = jcHA.CallStatic<string>("GetCountry");

        Debug.Log("hwanalytics country = " + country);
        return countryCode;
    }

    bool isInit = false;
    private void GetDeviceInfo()
    {
        // isInit is set before the Java calls, so LogEvent and Update treat the device info as
        // ready from here on.
        isInit = true;
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject mContext = jo.Call<AndroidJavaObject>("getApplicationContext");     //获取Context
        AndroidJavaClass jcHA = new AndroidJavaClass("com.hwanalytics.HwAnalyticsTools");

        country = jcHA.CallStatic<string>("GetCountry");
        app_version = jcHA.CallStatic<string>("GetAppVersion", mContext);
        device_type = jcHA.CallStatic<string>("GetDeviceType");
        device_size = jcHA.CallStatic<string>("GetDeviceSize", mContext);
        device_model = jcHA.CallStatic<string>("GetSystemModel");
        platform_version = jcHA.CallStatic<string>("GetSystemVersion");
        language = jcHA.CallStatic<string>("GetLanguage");

        Debug.Log("hwanalytics country = " + country+ ",app_version = " + app_version
            + ",device_type = " + device_type + ",device_size = " + device_size
            + ",device_model = " + device_model + ",platform_version = " + platform_version
            + ",language = " + language + ",device_id = " + device_id);

        Debug.LogError("hwanalytics country = " + country + ",app_version = " + app_version
            + ",device_type = " + device_type + ",device_size = " + device_size
            + ",device_model = " + device_model + ",platform_version = " + platform_version
            + ",language = " + language + ",device_id = " + device_id);
    }

    /// <summary>
    /// 点选post
    /// </summary>
    public void LogEvent(HwAnalyticEventType eventType, string category, string action = "", string label = "")
    {
        AnalyitcData data = new AnalyitcData(category, action, label,eventType);
        // All three conditions must hold for an immediate send; the event is queued when any of
        // them fails.
        if(UnityEngine.Application.internetReachability != NetworkReachability.NotReachable&&!string.IsNullOrEmpty(device_id)&& isInit)
        {
            StartCoroutine(LogEventProcess(data));
        }
        else
        {
            analyitcDatas.Add(data);
        }
            
    }
    IEnumerator LogEventProcess(AnalyitcData data)
    {
        string erUrl = HwConst.BaseAnalyticsUrl;
        WWWForm form = new WWWForm();

        //若没有上报成功过， 取本地缓存的国家码
        if(string.IsNullOrEmpty(this.country))
        {
            this.country = PlayerPrefs.GetString("Hw_CountryCode");
        }
        form.AddField("country", this.country);
        form.AddField("app_version", app_version);
        form.AddField("device_type", this.device_type);
        form.AddField("device_size", this.device_size);
        form.AddField("device_model", this.device_model);
        form.AddField("platform_version", this.platform_version);
        form.AddField("language", this.language);
        form.AddField("device_id", this.device_id);
        form.AddField("key", this.appkey);
        form.AddField("app_id", this.appid);
        form.AddField("category", data.category);
        form.AddField("action", data.action);
        form.AddField("label", data.label);
        // The channel comes from PlayerPrefs, with "NO" sent when no channel has been stored.
        if (PlayerPrefs.HasKey("Channel"))
        {
            form.AddField("channel", PlayerPrefs.GetString("Channel"));
        }
        else
        {
            form.AddField("channel", "NO");//没有读到渠道
        }
        Debug.Log("hwanalytics country logevent = " + this.country + ",app_version = " + app_version
            + ",device_type = " + this.device_type + ",device_size = " + this.device_size
            + ",device_model = " + this.device_model + ",platform_version = " + this.platform_version
            + ",language = " + this.language + ",device_id = " + this.device_id
            + ",category=" + data.category + ",action=" + data.action + ",label=" + data.label);
        // WWW with a form sends a POST, and the coroutine resumes when the request finishes.
        WWW w = new WWW(erUrl, form);
        yield return w;

        // Only basic events are requeued after an error, so Update sends them again on a later
        // frame; failed events of other types are dropped.
        if (data.eventType == HwAnalyticEventType.basic)
        {
            if (w.error != null)
            {
                Debug.Log("hwanalytics country logerror:" + w.error);
                analyitcDatas.Add(data);
            }
        }

        string content = w.text;

        Debug.LogError("analytic content:" + content);
    }

    private void Update()
    {
        if(analyitcDatas.Count>0 && UnityEngine.Application.internetReachability != NetworkReachability.NotReachable&&isInit && !string.IsNullOrEmpty(device_id))
        {
            // Queued events are handed to coroutines and removed from the list as they are sent; a
            // basic event that fails is added back by LogEventProcess.
            for (int i = 0; i < analyitcDatas.Count; i++)
            {
                if (UnityEngine.Application.internetReachability != NetworkReachability.NotReachable && isInit && !string.IsNullOrEmpty(device_id))
                {
                    StartCoroutine(LogEventProcess(analyitcDatas[i]));
                    analyitcDatas.RemoveAt(i);
                }
            }
        }
    }

    bool isSendLanuchEvent = false;
    void OnApplicationFocus(bool isFocus)
    {
        if(!isInit)
        {
            return;
        }
        if (!isFocus)
        {
            // The elapsed time is the foreground span since the last focus change. Spans under 3
            // seconds are not reported, and the seconds go in the label.
            var stamp = DateTime.Now - usertime;
            if (stamp.TotalSeconds >= 3)
            {
                LogEvent(HwAnalyticEventType.basic, HwConst.usertime, string.Empty, stamp.TotalSeconds.ToString());
            }
            Debug.LogError("进入后台");
        }
        else
        {
            Debug.LogError("进入前台");
            // A launch is logged on the first focus gain, and afterwards only when at least 300
            // seconds have passed since the last launch event. For example, a return 400 seconds
            // after it logs again, while one after 120 seconds does not.
            if ((DateTime.Now-startTime).TotalSeconds>=300||!isSendLanuchEvent)
            {
                isSendLanuchEvent = true;
                LogEvent(HwAnalyticEventType.basic, HwConst.lanuchkey, string.Empty, string.Empty);
                startTime = DateTime.Now;
            }
        }
        usertime = DateTime.Now;
        
    }
}
