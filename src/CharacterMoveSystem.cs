using Entitas;
using UnityEngine;

/// <summary>
/// 角色移动: a tank's character (its TankCharacter object, moved by the AI path) carries the tank.
/// Each frame the tank takes its character's ground position, faces the way it went and keeps the
/// speed it went at; a character that stood still leaves the tank at speed 0.
/// </summary>
public class CharacterMoveSystem : IExecuteSystem
{
    IGroup<GameEntity> tanks;

    public CharacterMoveSystem(Contexts ctx)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.CharacterMove, GameMatcher.Position));
    }

    public void Execute()
    {
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (!tank.characterMove.value.hasGameObject || tank.characterMove.value.gameObject.gameObject == null)
            {
                continue;
            }
            Vector3 pos = tank.characterMove.value.gameObject.gameObject.transform.position;
            pos.y = 0.0f;
            Vector3 move = pos - tank.position.position;
            move.y = 0.0f;
            if (move.sqrMagnitude > 0.000001f)
            {
                tank.ReplacePosition(pos);
                tank.ReplaceRotation(Quaternion.LookRotation(move.normalized));
                tank.ReplaceCurrentSpeed(move.magnitude * FPSCtrl.FPS);
            }
            else if (tank.isAI && (!tank.hasCurrentSpeed || tank.currentSpeed.currentSpeed != 0))
            {
                tank.ReplaceCurrentSpeed(0);
            }
        }
    }
}
