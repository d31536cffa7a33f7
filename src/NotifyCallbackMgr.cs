/*
 * Registers the latest awakened component as the static Instance; RewardCallBack treats only the
 * exact string "true" as a finished reward ad and any other value as a failed play.
 */
using System.Timers;
using UnityEngine;

public class NotifyCallbackMgr : MonoBehaviour
{
    public static NotifyCallbackMgr Instance;
    void Awake()
    {
        Instance = this;
    }

    public void RewardCallBack(string str)
    {
        if (str == "true")
        {
            AdMgr.Instance.OnRewardedAd();
            Debug.Log("RewardCallBack  success");
        }
        else
        {
            AdMgr.Instance.OnRewardPlayFailed();

            Debug.Log("RewardCallBack  failed " + str);
        }
    }
}
