/*
 * Static Android settings: the ad-list server address, crash-reporting and ad unit keys, share
 * text and app credentials, all held as mutable public static strings.
 */
using UnityEngine;
public class Config_Android
{
    public static string SERVER_URL = "http://console.adserver.example/advertise/advlist?appid=52";
    public static string BUGLY_ID = "YOUR_BUGLY_ID";
    public static string SHARE_TEXT = "Enjoy Soccer Pop with your friend";
    public static string BANNER_ID_MOPUB = "YOUR_MOPUB_BANNER_ID"; //banner key
    public static string INTER_ID_MOPUB = "YOUR_MOPUB_INTER_ID"; //inter key
    public static string REWARD_ID_MOPUB = "YOUR_MOPUB_REWARD_ID"; // RV key

    public static string UPLTV_INTER_ID = "tankr_inter"; // iSPA inter id
    public static string UPLTV_REWARD_ID = "tankr_reward"; // iSPA rv id

    /// <summary>
    /// Empty on Android, whereas the iOS settings carry a value here.
    /// </summary>
    public static string FB_NATIVE_ID = string.Empty;
    public static string APP_ID = "YOUR_APP_ID";
    public static string APP_KEY = "YOUR_APP_KEY";

}
