using Entitas;
using UnityEngine;

/// <summary>
/// 锁定: the player's tank locks the nearest living enemy within its shoot range (TankLock,
/// LockTarget, TankLockDist: the distance a locked shell flies). A lock holds while its target is
/// alive and in range; a nearer tank takes it over once the lock timer (LockCD seconds) has run
/// out. A tap on the game view (the ManualLock input's PutDownOn) fires: at the locked tank, or
/// straight ahead without one (LockFire, which TankCtrl turns the turret to before it fires).
/// </summary>
public class TankLockSystem : IInitializeSystem, IExecuteSystem
{
    readonly InputContext inputctx;
    IGroup<GameEntity> tanks;
    IGroup<InputEntity> manualLocks;

    public TankLockSystem(Contexts ctx)
    {
        inputctx = ctx.input;
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.Position, GameMatcher.ShootRange));
        manualLocks = ctx.input.GetGroup(InputMatcher.AllOf(InputMatcher.ManualLock, InputMatcher.PutDownOn));
    }

    public void Initialize()
    {
        if (!inputctx.isManualLock)
        {
            inputctx.isManualLock = true;
            inputctx.manualLockEntity.AddPutDownOn(false);
        }
    }

    public void Execute()
    {
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (tank.iD.ID == MyInfoData.ID)
            {
                Lock(tank);
                ManualFire(tank);
            }
        }
    }

    void Lock(GameEntity tank)
    {
        if (tank.hasNoHealth && tank.noHealth.noHealth)
        {
            Unlock(tank);
            return;
        }
        if (tank.hasTankLockTimer && tank.tankLockTimer.timer > 0)
        {
            tank.ReplaceTankLockTimer(tank.tankLockTimer.timer - 1.0f / FPSCtrl.FPS);
        }

        GameEntity nearest = null;
        float nearestDist = float.MaxValue;
        foreach (GameEntity other in tanks.GetEntities())
        {
            if (other == tank || (other.hasNoHealth && other.noHealth.noHealth) || other.hasBattlePetrifaction)
            {
                continue;
            }
            float dist = Vector3.Distance(tank.position.position, other.position.position);
            if (dist <= tank.shootRange.shootRange && dist < nearestDist)
            {
                nearest = other;
                nearestDist = dist;
            }
        }

        GameEntity now = tank.hasLockTarget ? tank.lockTarget.now : null;
        bool keep = now != null && now.isEnabled && now.hasPosition && !(now.hasNoHealth && now.noHealth.noHealth)
            && Vector3.Distance(tank.position.position, now.position.position) <= tank.shootRange.shootRange;
        if (nearest == null && !keep)
        {
            Unlock(tank);
            return;
        }
        if (!keep || (nearest != null && nearest != now && (!tank.hasTankLockTimer || tank.tankLockTimer.timer <= 0)))
        {
            tank.ReplaceLockTarget(nearest, now);
            if (tank.hasTankLockTimer)
            {
                tank.ReplaceTankLockTimer(float.Parse(MyInfoData.getLockCDConfigure(1).lockCD));
            }
            now = nearest;
        }
        tank.isTankLock = true;
        tank.ReplaceTankLockDist(Vector3.Distance(tank.position.position, now.position.position));
    }

    void Unlock(GameEntity tank)
    {
        tank.isTankLock = false;
        if (tank.hasLockTarget)
        {
            tank.RemoveLockTarget();
        }
    }

    void ManualFire(GameEntity tank)
    {
        foreach (InputEntity manualLock in manualLocks.GetEntities())
        {
            if (!manualLock.putDownOn.isTrue)
            {
                continue;
            }
            manualLock.ReplacePutDownOn(false);
            if (JoystickInputSystem.noMove || (tank.hasNoHealth && tank.noHealth.noHealth) || !tank.hasGameObject)
            {
                continue;
            }
            Vector3 target;
            if (tank.hasLockTarget)
            {
                target = tank.lockTarget.now.position.position;
            }
            else
            {
                target = tank.position.position + tank.gameObject.gameObject.transform.forward * tank.shootRange.shootRange;
            }
            tank.ReplaceLockFire(true, target);
        }
    }
}
