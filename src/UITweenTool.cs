/*
 * Plays pop-in and pop-out scale tweens on UI panels and keeps a shared dimming shadow in step
 * with the open panels. Init must run first, because it sets the durations, the show wait and
 * isMain, and without isMain UpdateShadow does nothing. Show and hide start their tween in a
 * coroutine and call UpdateShadow one frame later. UpdateShadow fades the shadow out when
 * AndroidBack reports only the main view, and otherwise fades it in beneath the top panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UITweenTool : MonoSingleton<UITweenTool>
{
    //显示动画时间
    float showBigTimer;
    float showSmallTimer;
    WaitForSeconds showWaitTimer;

    //隐藏动画时间
    float hideBigTimer;
    float hideSmallTimer;
    WaitForSeconds hideWaitTimer;

    /// <summary>
    /// 处理黑屏状态
    /// </summary>
    CanvasGroup group;
    /// <summary>
    /// 底部图片
    /// </summary>
    Image shadowImg;

    public Tween uiTween;
    Button shadowBt;

    public bool isMain;

    public bool isPlayingAni;

    public void Init()
    {
        isMain = true;
        showBigTimer = 0.2f;
        showSmallTimer = 0.1f;
        showWaitTimer = new WaitForSeconds(showBigTimer + showSmallTimer);


        hideBigTimer = 0.05f;
        hideSmallTimer = 0.25f;
        hideWaitTimer = new WaitForSeconds(hideBigTimer + hideSmallTimer);
    }

    public void UIShow(Transform uiTf, Action callBack = null, bool isAni = true)
    {
        StartCoroutine(_UIShow(uiTf, callBack, isAni));
    }

    IEnumerator _UIShow(Transform uiTf, Action callBack = null, bool isAni = true)
    {
        //先清除状态
        uiTf.DOKill();
        if (uiTf.GetComponent<CanvasGroup>() != null)
        {
            uiTf.GetComponent<CanvasGroup>().DOKill();
        }

        if (isAni)
        {
            //变小
            uiTf.localScale = Vector3.one * 0.8f;
            // Pops from 0.8 to 1.2 in 0.2 s, then settles to 1 in 0.1 s; the callback runs only
            // after the second tween finishes.
            tfUiTween = uiTf.DOScale(1.2f, showBigTimer);
            tfUiTween.OnComplete(() =>
            {
                uiTf.DOScale(1f, showSmallTimer).OnComplete(() =>
                {
                    if (callBack != null)
                        callBack();
                });
            });
        }
        else
        {
            //如果没有动画 直接改状态
            uiTf.localScale = Vector3.one;
            if (callBack != null)
                callBack();
        }

        // Yielding a plain value waits one frame, so UpdateShadow runs after UIShow has returned
        // to its caller rather than inside it.
        yield return 2;
        UpdateShadow();

        // Nothing follows, so this only holds the coroutine open for the full 0.3 s show time.
        yield return showWaitTimer;
    }

    public void UIHide(Transform uiTf, Action callBack = null, bool isAni = true)
    {
        StartCoroutine(_UIHide(uiTf, callBack, isAni));
    }

    IEnumerator _UIHide(Transform uiTf, Action callBack = null, bool isAni = true)
    {
        //先清除状态
        uiTf.DOKill();
        if (uiTf.GetComponent<CanvasGroup>() != null)
        {
            uiTf.GetComponent<CanvasGroup>().DOKill();
        }
        if (isAni)
        {
            uiTf.localScale = Vector3.one;
            // Grows to 1.2, then shrinks to 0, taking 0.25 s for each; only this first tween is
            // kept in uiTween.
            uiTween = uiTf.DOScale(1.2f, .25f);
            uiTween.OnComplete(() =>
            {
                uiTf.DOScale(0f, .25f).OnComplete(() =>
                {
                    if (callBack != null)
                        callBack();
                });
            });
        }
        else
        {
            uiTf.localScale = Vector3.zero;
            if (callBack != null)
                callBack();
        }
        yield return 2;
        UpdateShadow();
    }

    /// <summary>
    /// 播放动画 并执行结束后的回调函数
    /// </summary>
    public void playAnimation(Animation anim,string animationStr, Action actionCallBack = null,float speed=1f)
    {
        Debug.Log("播放动画：" + animationStr);
        anim.Stop();
        anim[animationStr].speed = speed;
        anim.Play(animationStr);
        if (actionCallBack != null)
        {
            StartCoroutine(waitingEndCallBack(anim,animationStr, actionCallBack));
        }
    }

    public IEnumerator waitingEndCallBack(Animation anim,string animationStr, Action actionCallBack)
    {
        // Polls each frame until no clip on this Animation is playing, then calls back.
        while (anim.isPlaying)
        {
            yield return null;
        }
        actionCallBack();
    }

    public void UpdateShadow()
    {
        if (!isMain)
            return;
        // When only the main view is showing, fades the shadow out and stops it blocking input,
        // but only if it exists and is still interactable.
        if (AndroidBack.instance.isOnlyMainShow())
        {
            if (group != null && group.interactable)
            {
                uiTween = group.DOFade(0, 0.5f);
                uiTween.OnComplete(() =>
                {
                    shadowImg.enabled = false;
                    group.interactable = false;
                    group.blocksRaycasts = false;
                });
            }
        }
        else
        {
            if (group == null) {
                // Created once under the object named shadowBar; its button acts as a back press
                // and is ignored while uiTween is still playing.
                GameObject obj = Instantiate(Resources.Load<GameObject>(PathManager.shadow), GameObject.Find("shadowBar").transform);

                obj.GetComponent<Button>().onClick.AddListener(() => {
                    if (!uiTween.IsPlaying()) {
                        MonoSingleton<AudioController>.Instance.SoundPlay( AudioName.ButtonClickback, GlobalPersistanceData.Instance.SFXVolume );
                        AndroidBack.instance.OnClickAndroidBakc();
                    }
                });
                shadowBt=obj.GetComponent<Button>();
                group = obj.GetComponent<CanvasGroup>();
                group.alpha = 0;
                shadowImg = GameObject.Find("shadowBar").GetComponent<Image>();
            }


            // Kills a fade-out in progress so that its completion cannot disable the shadow right
            // after it is shown again.
            group.DOKill();
            shadowImg.enabled = true;
            group.interactable = true;
            group.blocksRaycasts = true;
            uiTween = group.DOFade(1, 0.5f);
            uiTween.OnComplete(() =>
            {
                shadowBt.enabled = true;
            });

            //更新shadow的层级
            if (AndroidBack.instance.GetUpestPanel() != null)
            {
                if (AndroidBack.instance.GetUpestPanel().gameObject.name == "NetWork")
                {
                        shadowImg.transform.SetAsLastSibling();
                }
                else
                {
                    // Moving to last and then to the panel's index puts the shadow directly under
                    // the panel. With A, shadow and P at 0, 1 and 2, the first step gives A, P,
                    // shadow; P's index is then 1, and the shadow lands there, leaving A, shadow,
                    // P.
                    shadowImg.transform.SetAsLastSibling();
                    shadowImg.transform.SetSiblingIndex(AndroidBack.instance.GetUpestPanel().transform.GetSiblingIndex());
                }
            }      
        }
    }

    /// <summary>
    /// Holds the first tween of the latest UIShow; the shadow button checks uiTween instead, not
    /// this one.
    /// </summary>
    public Tween tfUiTween;
}
