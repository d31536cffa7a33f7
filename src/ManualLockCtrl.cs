/*
 * Turns a touch release outside the UI into PutDownOn set to true on every input entity that has
 * ManualLock and PutDownOn. It skips this when the last joystick move ended where it started.
 */
using System;
using UnityEngine;
using Entitas;
using HedgehogTeam.EasyTouch;
/// <summary>
/// 手动锁定的控制器
/// </summary>
public class ManualLockCtrl : MonoBehaviour
{
    InputContext inputctx;
    IGroup<InputEntity> group;
    ETCJoystick joyStick;
    bool isShotOnMove;
    bool isMove;
    DateTime startTime;
    DateTime endTime;
    Vector3 lastJoysticPos;
    float disTime;

    void Start()
    {
        isShotOnMove = false;
        isMove = false;
        inputctx = Contexts.sharedInstance.input;
        group = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.ManualLock, InputMatcher.PutDownOn));
        // The handler is removed from this static event in OnDestroy.
        EasyTouch.On_TouchUp += OnClick;
        joyStick = ETCInput.GetControlJoystick("Move");
        joyStick.onMoveEnd.AddListener(OnMoveEnd);
        joyStick.onMoveStart.AddListener(OnMoveStart);
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchUp -= OnClick;
    }

    private void OnMoveEnd()
    {
        // If the joystick transform moved less than 0.01 units between move start and move end,
        // the flag is set. The next touch-up is then consumed without effect and clears the flag
        // again.
        if (Vector3.Distance(lastJoysticPos, joyStick.transform.position) < 0.01f)
        {
            isShotOnMove = true;
        }
        else
        {
            isShotOnMove = false;
        }
    }

    private void OnMoveStart()
    {
        isMove = true;
        startTime = DateTime.Now;
        lastJoysticPos = joyStick.transform.position;
        Debug.Log("开始移动:" + startTime);
    }

    private void OnClick(Gesture gesture)
    {
        if (isShotOnMove)
        {
            isShotOnMove = false;
            return;
        }
        // pickedUIElement is null when the touch is not over a UI element.
        if (gesture.pickedUIElement == null)
        {
            foreach (InputEntity entity in group.GetEntities())
            {
                entity.ReplacePutDownOn(true);
            }
        }
    }
}
