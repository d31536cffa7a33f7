using Entitas;
using UnityEngine;

/// <summary>
/// 开火: a tank's fire press (FirePutDown Down, from the player's LockFire or the AI) fires one shot
/// through the tank's fire input: PutDownOn goes true for one frame (FireSystem sets Fire, and
/// CreatShellEntitySystem fires) when the fire cooldown (attack speed, in seconds) is over and a
/// shell is in the bag. An AI turns its turret to the tank it locked before it fires.
/// </summary>
public class FirePutDownSystem : IExecuteSystem
{
    IGroup<GameEntity> tanks;
    IGroup<InputEntity> fireInputs;

    public FirePutDownSystem(Contexts ctx)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.FirePutDown, GameMatcher.CurrentBagCount));
        fireInputs = ctx.input.GetGroup(InputMatcher.AllOf(InputMatcher.InputFire, InputMatcher.InputID, InputMatcher.CoolDown, InputMatcher.PutDownOn));
    }

    public void Execute()
    {
        foreach (InputEntity input in fireInputs.GetEntities())
        {
            if (input.coolDown.tick > 0)
            {
                input.ReplaceCoolDown(input.coolDown.tick - 1);
            }
            if (input.putDownOn.isTrue)
            {
                input.ReplacePutDownOn(false);
                continue;
            }
            foreach (GameEntity tank in tanks.GetEntities())
            {
                if (tank.iD.ID != input.inputID.id)
                {
                    continue;
                }
                if (tank.firePutDown.putdown == FirePutDownEnum.Down && input.coolDown.tick <= 0 && tank.currentBagCount.value > 0
                    && !(tank.hasNoHealth && tank.noHealth.noHealth) && tank.hasGameObject)
                {
                    if (tank.isAI && tank.hasLockTarget && tank.lockTarget.now.hasPosition)
                    {
                        Vector3 look = tank.lockTarget.now.position.position - tank.position.position;
                        look.y = 0.0f;
                        if (look.sqrMagnitude > 0.0001f)
                        {
                            tank.gameObject.gameObject.GetComponent<TankCtrl>().TankTurret.rotation = Quaternion.LookRotation(look.normalized);
                        }
                    }
                    input.ReplaceCoolDown((int)(tank.attackSpeed.attackSpeed * FPSCtrl.FPS));
                    input.ReplacePutDownOn(true);
                }
            }
        }
    }
}
