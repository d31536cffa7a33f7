/*
 * Shows a popup with a tank sprite, fading it in and out through the shared UITweenTool, and
 * offers a share button that can grant a gem reward once. The static instance set in Awake lets
 * ShowGetNewTankUI reach the popup from other code. The popup is hidden at startup, and the
 * background, return and share buttons lead to Hide or the share flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class GetNewTankUICtrl : MonoBehaviour {

    /// <summary>
    /// Cleared in OnDestroy, so ShowGetNewTankUI does nothing once this object is destroyed.
    /// </summary>
    public static GetNewTankUICtrl instance;
    public CanvasGroup canvasGroup;
    public Image tankImg;
    public Button BGBtn;
    public Button returnBtn;
    public Button ShareBtn;
    public GameObject glowPartical;
    public Image EffectImg;
    string share_url = "http://share.game.example/";
    Coroutine effectCoroutine;
    // Use this for initialization
    void Awake()
    {
        instance = this;
        // Hiding before the listeners are added makes the popup start invisible and ignore input.
        Hide();
        BGBtn.onClick.AddListener(() =>
        {
            Hide();
        });
        returnBtn.onClick.AddListener(() =>
        {
            Hide();
        });
        ShareBtn.onClick.AddListener(() =>
        {
            GA_Ctrl.ShareCountGetTank(true);
            ShareNewSkin();
            
        });

    }
    void Start () {

    }


    void Update () {

    }

    void OnDestroy()
    {
        instance = null;
    }

    void Hide()
    {
        // Alpha drops to zero only when the tween finishes, but raycasts and interaction are cut
        // at once, so clicks during the fade-out are ignored.
        MonoSingleton<UITweenTool>.Instance.UIHide(instance.transform, () =>
        {
            canvasGroup.alpha = 0;
        }, true);
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        glowPartical.SetActive(false);
    }

    void ShareNewSkin(){
        FB.ShareLink(
            new System.Uri(share_url),
            "Tankr.io",
            string.Empty,
            new System.Uri(share_url),
            ShareRes);    
    }

    void ShareRes(IShareResult result)
    {
        // The 20 gems are granted only when the share was not cancelled and the ShareAward flag is
        // still true; clearing the flag stops any repeat award.
        if(!result.Cancelled && MyAchievementData.Instance.ShareAward.Value){
            GlobalPersistanceData.AddGem(20);
            MyAchievementData.SetShareAward(false);
        }
    }

    public static void ShowGetNewTankUI(Sprite img)
    {
        if (instance != null)
        {
            instance.tankImg.sprite = img;
            instance.Show();
        }
    }

    void Show()
    {
        MonoSingleton<UITweenTool>.Instance.UIShow(instance.transform, null, true);
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        // Registers the popup with the Android back handling while it is shown.
        AndroidBack.instance.PushBackStack(canvasGroup, null);
        glowPartical.SetActive(true);
    }


    /// <summary>
    /// True starts the rotation coroutine and keeps its handle; false stops it only if a handle is
    /// stored.
    /// </summary>
    void EffectAnimPlay(bool Play)
    {
        if (Play)
        {
            effectCoroutine = StartCoroutine(EffectIen());
        }
        else if (effectCoroutine != null)
        {
            StopCoroutine(effectCoroutine);
            effectCoroutine = null;
        }
    }

    IEnumerator EffectIen()
    {
        while (true)
        {
            // Turns the image 0.5 degrees about the z axis each frame, so at 60 frames per second
            // it turns 30 degrees per second.
            EffectImg.rectTransform.Rotate(Vector3.forward, 0.5f);
            yield return null;
        }
    }
}
