/*
 * Drives the in-game HUD. It shows or hides the main canvas group and the joystick canvas group
 * together, keeps a remaining-tank counter in step with the Tank/NoHealth entity group, and steps
 * the tutorial UI through the states raised on GameEvent.evtGameGuidance. Awake registers a group
 * listener and two event listeners, and OnDestroy removes the same three. Across guidance states
 * the handler reuses one joystick-hint object: it creates the object when absent and destroys it
 * at the AI-kill step. That step then starts a one-time finish sequence, which ends by raising
 * TimingState.Start. Popups animate through UiShow and UiHide, each chaining two DOTween scale
 * tweens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;
using Entitas;

public class GameCanvasGroupCtrl : MonoBehaviour
{
    public static GameCanvasGroupCtrl instance;
    public CanvasGroup easyTouchCanvas;
    public CanvasGroup MainGameCG;
    public GameObject ipadUpSkill;
    public GameObject notIpadUpskill;
    public GameObject guidTip;
    public GameObject rankBorder;
    /// <summary>
    /// Joystick hint loaded from PathManager.easytouch; created in CreatDestination or OnUpSkill,
    /// hidden on StartMove, destroyed on OnKillAi.
    /// </summary>
    private GameObject particalObj;
    private GameObject upskillPartical;
    private Transform eazyTouch;
    public Text guidTipTxt;
    public Text tankNumTxt;
    public Text leadBorderTxt;
    public Transform fireTf;
    /// <summary>
    /// Value shown in tankNumTxt; reset from TankInitCtrl on restart and lowered by UpdateTankTxt.
    /// </summary>
    private int totalTank;
    /// <summary>
    /// Entities having both Tank and NoHealth; its update event drives the counter.
    /// </summary>
    private IGroup<GameEntity> tanklGroup;
    private IGroup<GameEntity> tanks;
    private List<int> tankDiedId;
    /// <summary>
    /// Set at the end of ShowGuidFinish so the finish sequence plays once per component lifetime.
    /// </summary>
    private bool isShowGuidFinish;

    void Awake()
    {
        instance = this;
        // The joystick icon's local position is where the hint is placed in CreatDestination.
        eazyTouch = transform.Find("JoystickIcon");
        GameEvent.evtGameGuidance.AddListener(GuidanceUIShow);
        leadBorderTxt.text = MainMenuUICtrl.getContentTxt("151");
        GameObject.Instantiate(SimpleLoader.LoadPrefab("skillTip"), transform);
        tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank);
        tanklGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth));
        // Entitas raises OnEntityUpdated when a member's component is replaced, so every NoHealth
        // replacement reaches UpdateTankTxt.
        tanklGroup.OnEntityUpdated += UpdateTankTxt;
        Camera.main.name = "Camera.main";
        // For example, GetTankNum returning 9 makes the counter start at 10.
        totalTank = TankInitCtrl.GetTankNum() + 1;
        tankNumTxt.text = MainMenuUICtrl.getContentTxt("309") + ":" + totalTank;
        // The tank counter and the rank border are shown exclusively: the counter in isThirdModle,
        // the border otherwise.
        if (!MainMenuUICtrl.isThirdModle)
        {
            tankNumTxt.gameObject.SetActive(false);
            rankBorder.gameObject.SetActive(true);
        }
        else
        {
            tankNumTxt.gameObject.SetActive(true);
            rankBorder.gameObject.SetActive(false);
        }
        tankDiedId = new List<int>();
        GameEvent.evtGameOver.AddListener(OnReGame);
    }

    private void OnReGame(GameOverOperationType gameOverOperationType)
    {
        // Restart rebuilds the count from scratch, while revive only redraws it, so eliminations
        // before the revive stay subtracted.
        if (gameOverOperationType == GameOverOperationType.restart)
        {
            tankDiedId.Clear();
            totalTank = TankInitCtrl.GetTankNum() + 1;
            tankNumTxt.text = MainMenuUICtrl.getContentTxt("309") + ":" + totalTank;
        }
        else if (gameOverOperationType == GameOverOperationType.revive)
        {
            tankNumTxt.text = MainMenuUICtrl.getContentTxt("309") + ":" + totalTank;
        }
    }
    private void UpdateTankTxt(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // Replacements that leave noHealth false, and updates to the entity whose ID equals
        // MyInfoData.ID, leave the count unchanged.
        if (entity.noHealth.noHealth && entity.iD.ID != MyInfoData.ID)
        {
            totalTank--;
            tankNumTxt.text = MainMenuUICtrl.getContentTxt("309") + ":" + totalTank;
            
        }
    }
    void OnEnable()
    {
    }
    //显示总按钮
    public void Show()
    {
        // Show and Hide set alpha, interactability and raycast blocking on both groups together.
        MainGameCG.alpha = 1;
        MainGameCG.interactable = true;
        MainGameCG.blocksRaycasts = true;
        easyTouchCanvas.alpha = 1;
        easyTouchCanvas.interactable = true;
        easyTouchCanvas.blocksRaycasts = true;
    }
    //隐藏总按钮
    public void Hide()
    {
        MainGameCG.alpha = 0;
        MainGameCG.interactable =false;
        MainGameCG.blocksRaycasts = false;
        easyTouchCanvas.alpha = 0;
        easyTouchCanvas.interactable = false;
        easyTouchCanvas.blocksRaycasts =false;
    }
    //显示新手引导按钮
    private void GuidanceUIShow(GuidanceState state)
    {
        if (state == GuidanceState.CloseGameCam)
        {
            rankBorder.SetActive(false);
            // Moves the parent of the main camera, so the camera must have a parent transform.
            Camera.main.transform.parent.position = GuidanceSettingDate.cameraPos;
        }
        //创建虚拟键盘箭头
        else if (state == GuidanceState.CreatDestination)
        {
            guidTip.SetActive(true);
            guidTipTxt.text = MainMenuUICtrl.getContentTxt("139");
            // The hint is parented under this canvas and placed over the joystick icon. Its "tip"
            // child needs a "Text" child.
            particalObj = GameObject.Instantiate(Resources.Load<GameObject>(PathManager.easytouch));
            particalObj.transform.SetParent(transform);
            particalObj.transform.localPosition = eazyTouch.localPosition;
            particalObj.transform.localScale = Vector3.one;
            particalObj.transform.Find("tip").gameObject.SetActive(true);
            UiShow(particalObj.transform.Find("tip"));
            particalObj.transform.Find("tip/Text").GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("138");
            // Requires an object tagged "scenes1" that has a child named "P_stop".
            GameObject.FindGameObjectWithTag("scenes1").transform.Find("P_stop").gameObject.SetActive(true);
        } 
        //玩家开始移动
        else if (state == GuidanceState.StartMove)
        {
            if (particalObj !=null)
            {
                particalObj.transform.Find("glow").gameObject.SetActive(false);
                // The hint is only deactivated here, so OnUpSkill can reuse it.
                UiHide(particalObj.transform.Find("tip"), () =>
                {
                    particalObj.SetActive(false);
                });
            }
        }
        //吃经验
        else if (state == GuidanceState.OnEatEXP)
        {
            guidTipTxt.text =MainMenuUICtrl.getContentTxt("140");
            // The iPad flag picks which of the two upgrade-hint layouts is used; both need "tip",
            // "tip/Text" and "glow" children.
            if (SceneCtrl.instance.ipad)
            {
                ipadUpSkill.SetActive(true);
                ipadUpSkill.transform.Find("tip/Text").GetComponent<Text>().text =MainMenuUICtrl.getContentTxt("141");
                UiShow(ipadUpSkill.transform.Find("tip"));

            } else
            {
                notIpadUpskill.SetActive(true);
                UiShow(notIpadUpskill.transform.Find("tip"));
                notIpadUpskill.transform.Find("tip/Text").GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("141");
            }
        }
        else if (state == GuidanceState.OnUpSkill)
        {
            guidTipTxt.text = MainMenuUICtrl.getContentTxt("142");
            if (SceneCtrl.instance.ipad)
            {
                ipadUpSkill.transform.Find("glow").gameObject.SetActive(false);
                UiHide(ipadUpSkill.transform.Find("tip"), () =>
                {
                    ipadUpSkill.SetActive(false);
                });

            }
            else
            {
                notIpadUpskill.transform.Find("glow").gameObject.SetActive(false);
                UiHide(notIpadUpskill.transform.Find("tip"), () =>
                {
                    notIpadUpskill.SetActive(false);
                });
            }
            // Recreated if absent; its local position is not set because the world position is set
            // from fireTf below.
            if (particalObj==null)
            {
                particalObj = GameObject.Instantiate(Resources.Load<GameObject>(PathManager.easytouch));
                particalObj.transform.SetParent(transform);
                particalObj.transform.localScale = Vector3.one;
               
            }
            particalObj.SetActive(true);
            particalObj.transform.Find("tip/Text").GetComponent<Text>().text = MainMenuUICtrl.getContentTxt("143");
            particalObj.transform.Find("glow").gameObject.SetActive(true);
            particalObj.transform.Find("tip").gameObject.SetActive(true);
            UiShow(particalObj.transform.Find("tip"));
            // World position puts the hint over the fire button, overriding any earlier placement.
            particalObj.transform.position = fireTf.transform.position;
        }
        else if (state == GuidanceState.OnKillAi)
        {
            if (particalObj!=null)
            {
                // The finish coroutine starts whether or not the hint still exists.
                guidTip.SetActive(false);
                particalObj.transform.Find("glow").gameObject.SetActive(false);
                UiHide(particalObj.transform.Find("tip"), () =>
                {
                    Destroy(particalObj);
                });
            }
            StartCoroutine(ShowGuidFinish());
        }
        else if (state == GuidanceState.OnGuidFinish)
        {
            // Restores the rank border that CloseGameCam hid.
            rankBorder.SetActive(true);
        }
    }

    //引导完成的提示
    IEnumerator ShowGuidFinish()
    {
        // Timeline: 1 s wait, then "guidpassed" pops in, shrinks after 0.8 s, "startGame" pops in
        // 0.8 s later and shrinks after another 0.8 s.
        yield return new WaitForSeconds(1.0f);
        if (!isShowGuidFinish)
        {
            var guidFinish = GameObject.Instantiate(Resources.Load<GameObject>("guidFinish"), transform);
            SetLanguage(guidFinish);
            guidFinish.transform.Find("guidpassed").gameObject.SetActive(true);
            UiShow(guidFinish.transform.Find("guidpassed"));
            yield return new WaitForSeconds(0.8f);
            UiHide(guidFinish.transform.Find("guidpassed"));
            yield return new WaitForSeconds(0.8f);
            guidFinish.transform.Find("startGame").gameObject.SetActive(true);
            UiShow(guidFinish.transform.Find("startGame"));
            yield return new WaitForSeconds(0.8f);
            UiHide(guidFinish.transform.Find("startGame"), () =>
            {
                Destroy(guidFinish);
                // Destroying the finish object and starting the timer both happen in the callback
                // of the last hide.
                GameEvent.eventTimming.Invoke(TimingState.Start);
            });
            isShowGuidFinish = true;
        }
    }

    private void SetLanguage(GameObject finishObj)
    {
        // The localized text is written into every Text under "guidpassed" and "startGame" that
        // GetComponentsInChildren returns.
        foreach (var item in finishObj.transform.Find("guidpassed").GetComponentsInChildren<Text>())
        {
            item.text = MainMenuUICtrl.getContentTxt("144");
        }
        foreach (var item in finishObj.transform.Find("startGame").GetComponentsInChildren<Text>())
        {
            item.text= MainMenuUICtrl.getContentTxt("122");
        }
    }
    //引导UI动画
    //tf为需要做动画的ui，这里面会执行缩放动画
    //callBack是动画后的回调函数，请加上你个人需要的功能
    private void UiShow(Transform tf, Action callBack = null)
    {
        // Pops from scale 0 past full size to 1.2 in 0.2 s, then settles to 1 in 0.15 s. The
        // callback runs when the overshoot ends, as the settle starts.
        tf.localScale = Vector3.zero;
        var tween = tf.DOScale(1.2f, 0.2f);
        tween.OnComplete(() =>
        {
            tf.DOScale(1, 0.15f);
            if (callBack!=null)
            {
                callBack();
            }
        });
    }
    private void UiHide(Transform tf, Action callBack = null)
    {
        // Swells from 1 to 1.2 in 0.15 s, then shrinks to 0 in 0.2 s. The callback runs as the
        // shrink starts, not after it finishes.
        tf.localScale = Vector3.one;
        var tween = tf.DOScale(1.2f, 0.15f);
        tween.OnComplete(() =>
        {
            tf.DOScale(0, 0.2f);
            if (callBack != null)
            {
                callBack();
            }
        });

    }
    private void setPos()
    {
        upskillPartical.transform.localPosition = Vector3.zero;
    }
    private void OnDestroy()
    {
        // Unhooks the handlers registered in Awake so the events no longer call into this
        // component after it is destroyed.
        GameEvent.evtGameGuidance.RemoveListener(GuidanceUIShow);
        tanklGroup.OnEntityUpdated -= UpdateTankTxt;
        GameEvent.evtGameOver.RemoveListener(OnReGame);
    }

}
