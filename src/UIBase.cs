/*
 * Holds per-device position and scale values for a UI element and returns the values for the
 * current device through x, y and scale. Each getter asks SceneCtrl.instance in a fixed order:
 * iPhone X first, then iPad, otherwise iPhone. Reading any of these getters therefore creates the
 * SceneCtrl object if it does not exist yet.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBase : MonoBehaviour
{

    [Tooltip("iPhone手机中这个空间的X坐标")]
    public float iphone_X;
    [Tooltip("iPhone手机中这个空间的y坐标")]
    public float iphone_Y;
    [Tooltip("iPhone手机中这个空间的缩放比例，1为正常大小")]
    public float iphone_Scale;
    [Tooltip("iPhoneX手机中这个空间的x坐标")]
    public float iphoneX_X;
    [Tooltip("iPhoneX手机中这个空间的y坐标")]
    public float iphoneX_Y;
    [Tooltip("iPhoneX手机中这个空间的缩放比例，1为正常大小")]
    public float iphoneX_Scale;
    [Tooltip("iPhoneX手机中这个空间的x坐标")]
    public float ipad_X;
    [Tooltip("iPad手机中这个空间的y坐标")]
    public float ipad_Y;
    [Tooltip("iPad手机中这个空间的缩放比例，1为正常大小")]
    public float ipad_Scale;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Applies only the chosen scale, equally on all three axes; x and y are not used here. For
    /// example, on a 2436 by 1125 camera with iphoneX_Scale set to 0.8, localScale becomes (0.8,
    /// 0.8, 0.8).
    /// </summary>
    public void setThisPosition(RectTransform tran)
    {
        tran.localScale = new Vector3(scale, scale, scale);
    }

    [HideInInspector]
    public float x
    {
        get
        {
            // The iPhone X check comes first, so when it is true the iPad flag is never read.
            if (SceneCtrl.instance.ihponeX)
                return iphoneX_X;
            else if (SceneCtrl.instance.ipad)
                return ipad_X;
            else
                return iphone_X;
        }
    }

    [HideInInspector]
    public float y
    {
        get
        {
            if (SceneCtrl.instance.ihponeX)
                return iphoneX_Y;
            else if (SceneCtrl.instance.ipad)
                return ipad_Y;
            else
                return iphone_Y;
        }
    }

    [HideInInspector]
    public float scale
    {
        get
        {
            // Falls back to iphone_Scale on any screen that is neither iPhone X nor iPad. If that
            // field is left at 0, the element is scaled to nothing.
            if (SceneCtrl.instance.ihponeX)
                return iphoneX_Scale;
            else if (SceneCtrl.instance.ipad)
                return ipad_Scale;
            else
                return iphone_Scale;
        }
    }
}
