using Entitas;
using UnityEngine;

/// <summary>
/// 炮弹移动: each frame a shell goes speed / FPS along its rotation; a locked shell first turns
/// toward the point it was fired at. ShellDistitySystem counts the distance down and ends it.
/// </summary>
public class ShellMoveSystem : IExecuteSystem
{
    IGroup<GameEntity> shells;

    public ShellMoveSystem(Contexts ctx)
    {
        shells = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Shell, GameMatcher.GameObject, GameMatcher.Position, GameMatcher.Rotation, GameMatcher.CurrentSpeed));
    }

    public void Execute()
    {
        foreach (GameEntity shell in shells.GetEntities())
        {
            if (shell.isDestroy)
            {
                continue;
            }
            if (shell.isTankLock && shell.hasTargetPos)
            {
                Vector3 toTarget = shell.targetPos.end - shell.position.position;
                toTarget.y = 0.0f;
                if (toTarget.sqrMagnitude > 0.0001f)
                {
                    shell.ReplaceRotation(Quaternion.LookRotation(toTarget.normalized));
                }
            }
            shell.ReplacePosition(shell.position.position + shell.rotation.rotation * Vector3.forward * shell.currentSpeed.currentSpeed * (1.0f / FPSCtrl.FPS));
        }
    }
}
