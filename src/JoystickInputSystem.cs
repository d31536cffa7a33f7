using Entitas;
using UnityEngine;

/// <summary>
/// 摇杆输入: turns the "Move" joystick and the W/A/S/D keys into the player's tank movement. The
/// tank's character is moved through its CharacterController at the tank's move speed, and the
/// tank takes the character's position, faces the way it moves and keeps its current speed.
/// noMove stops all of it (the quit prompt sets it).
/// </summary>
public class JoystickInputSystem : IInitializeSystem, IExecuteSystem
{
    public static bool noMove = false;

    readonly InputContext inputctx;
    IGroup<GameEntity> tanks;
    bool isStartMove;

    public JoystickInputSystem(Contexts ctx)
    {
        inputctx = ctx.input;
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.CharacterMove, GameMatcher.MoveSpeed));
    }

    public void Initialize()
    {
        noMove = false;
        isStartMove = false;
    }

    public void Execute()
    {
        //键盘
        inputctx.isInputW = Input.GetKey(KeyCode.W);
        inputctx.isInputA = Input.GetKey(KeyCode.A);
        inputctx.isInputS = Input.GetKey(KeyCode.S);
        inputctx.isInputD = Input.GetKey(KeyCode.D);

        Vector3 dir = Vector3.zero;
        if (inputctx.isInputW) dir.z += 1;
        if (inputctx.isInputS) dir.z -= 1;
        if (inputctx.isInputD) dir.x += 1;
        if (inputctx.isInputA) dir.x -= 1;

        //摇杆
        ETCJoystick joystick = ETCInput.GetControlJoystick("Move");
        if (joystick != null && (joystick.axisX.axisValue != 0 || joystick.axisY.axisValue != 0))
        {
            inputctx.isJoystickInputMove = true;
            dir = new Vector3(joystick.axisX.axisValue, 0, joystick.axisY.axisValue);
        }
        else
        {
            inputctx.isJoystickInputMove = false;
        }

        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (tank.iD.ID != MyInfoData.ID)
            {
                continue;
            }
            bool canMove = !noMove && dir != Vector3.zero
                && !(tank.hasNoHealth && tank.noHealth.noHealth)
                && !(tank.hasTankDontMove && tank.tankDontMove.value)
                && !tank.hasCharging
                && tank.characterMove.value.hasGameObject;
            if (!canMove)
            {
                if (!tank.hasCurrentSpeed || tank.currentSpeed.currentSpeed != 0)
                {
                    tank.ReplaceCurrentSpeed(0);
                }
                continue;
            }

            // The stick's tilt scales the speed, the keys give full speed.
            float percent = Mathf.Min(dir.magnitude, 1f);
            dir.Normalize();
            float speed = tank.moveSpeed.speed * percent;
            CharacterController characterCtrl = tank.characterMove.value.gameObject.gameObject.GetComponent<CharacterController>();
            characterCtrl.Move(dir * speed / FPSCtrl.FPS);
            Vector3 pos = characterCtrl.transform.position;
            tank.ReplacePosition(new Vector3(pos.x, 0.0f, pos.z));
            tank.ReplaceRotation(Quaternion.LookRotation(dir));
            tank.ReplaceCurrentSpeed(speed);

            if (GlobalPersistanceData.isGuidance && !isStartMove)
            {
                isStartMove = true;
                GameEvent.evtGameGuidance.Invoke(GuidanceState.StartMove);
            }
        }
    }
}
