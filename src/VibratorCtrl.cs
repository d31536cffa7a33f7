/*
 * Lazily creates a component on a new GameObject named Vibrator, which, unlike the UserAttribute
 * host, is not marked to survive scene loads.
 */
using UnityEngine;

public class VibratorCtrl : MonoBehaviour
{

    private static VibratorCtrl _instance;
    public static VibratorCtrl instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject obj = new GameObject();
                obj.name = "Vibrator";
                obj.transform.position = Vector3.zero;
                _instance = obj.AddComponent<VibratorCtrl>();
            }
            return _instance;
        }
    }

    AndroidJavaClass jc = null;
    AndroidJavaObject jo = null;
    // Use this for initialization
    void Awake()
    {
        // Caches the UnityPlayer Java class and its currentActivity object in fields when the
        // component wakes.
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void playVibrator()
    {

    }
}
