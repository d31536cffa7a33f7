/*
 * Provides a lazily created SceneCtrl that persists across scenes, plus two screen checks that
 * UIBase uses to pick layout values. ihponeX compares the main camera's pixel size once and caches
 * the result. ipad reports a stored flag. loadGameScene only logs the camera's pixel width and
 * height.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class SceneCtrl : MonoBehaviour
{
    //单例  
    public static SceneCtrl _instance;
    void Start()
    {
    }
    void Update()
    {

    }
    /// <summary>
    /// ContextMenu lets this method be run from the component's menu in the editor.
    /// </summary>
    [ContextMenu("goto")]
    public void loadGameScene()
    {
        Debug.LogError($"宽：{Camera.main.pixelWidth}");
        Debug.LogError($"高：{Camera.main.pixelHeight}");
    }

    public static SceneCtrl instance
    {
        get
        {
            if (_instance == null)
            {
                //创建组件对象  
                GameObject obj = new GameObject();
                //设置对象名字  
                obj.name = typeof(SceneCtrl).ToString();
                //加载组件  
                _instance = obj.AddComponent<SceneCtrl>();
                // DontDestroyOnLoad keeps the created object across scene loads, so the cached
                // instance stays valid.
                DontDestroyOnLoad(obj);
            }
            return _instance;
        }
    }

    bool _ipad;

    private string deviceID = string.Empty;
    public bool ipad
    {
        get
        {
            // _ipad is forced to false whenever deviceID is empty.
            if (deviceID == string.Empty)
            {
                _ipad = false;
            }
            return _ipad;
        }
    }

    private bool _iphoneX;

    private Camera mainCamera;
    public bool ihponeX
    {
        get
        {
            // The check runs only while mainCamera is null, so the result is cached and is not
            // re-read after a resolution change. If Camera.main is null, reading pixelWidth
            // throws.
            if (mainCamera == null)
            {
                mainCamera = Camera.main;
                // This matches 2436 by 1125 exactly, so a 1125 by 2436 camera gives false.
                if (mainCamera.pixelWidth == 2436 && mainCamera.pixelHeight == 1125)
                {
                    _iphoneX = true;
                }
                else
                {
                    _iphoneX = false;
                }
            }
            return _iphoneX;
        }
    }
}
