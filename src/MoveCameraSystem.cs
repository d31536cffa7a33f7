/*
 * Declares the camera flag and distance components, and two systems that follow the local player's
 * tank. MoveCameraSystem copies the tank's position onto the last entity in the camera group
 * whenever the tank gains or replaces Position. MoveYCameraSystem turns the tank's level into a
 * camera distance clamped to the configured range. It writes both that distance and its offset
 * from the minimum onto the same camera entity.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

[Game]
public class CameraComponent : IComponent { }

[Game]
public class CameraDistance : IComponent {
    /// <summary>
    /// Distance for the camera, plus a second value that MoveYCameraSystem carries over unchanged.
    /// </summary>
    public float value;
    public float extraValue;
}

public class CameraPositionChangeValue : IComponent {
    public float changeValue;
}

public class MoveCameraSystem : ReactiveSystem<GameEntity>
{
    IGroup<GameEntity> cameraGameEntity;

    public MoveCameraSystem(Contexts ctx) : base(ctx.game)
    {
        cameraGameEntity = ctx.game.GetGroup(GameMatcher.Camera);
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            // With no camera entity the position is dropped; with several, only the last in the
            // group's array follows.
            if (entity.iD.ID == MyInfoData.ID && cameraGameEntity.GetEntities().Length > 0)
            {
                cameraGameEntity.GetEntities()[cameraGameEntity.GetEntities().Length - 1].ReplacePosition(entity.position.position);
            }
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasPosition && entity.iD.ID == MyInfoData.ID;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Position));
    }
}

public class MoveYCameraSystem : ReactiveSystem<GameEntity> {
    IGroup<GameEntity> cameraGameEntity;
    float distance;
    public MoveYCameraSystem(Contexts ctx) : base(ctx.game)
    {
        cameraGameEntity = ctx.game.GetGroup(GameMatcher.Camera);
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            if (entity.iD.ID == MyInfoData.ID && entity.level.Level >= 1 && cameraGameEntity.GetEntities().Length > 0)
            {
                // Distance grows by 1 per level above 1 and is then clamped: with minValue 10 and
                // maxValue 20, level 4 gives 13 and an offset of 3, and level 15 gives 24, clamped
                // to 20, with an offset of 10.
                distance = float.Parse (MyInfoData.getCameraConfigure().minValue) + (entity.level.Level-1);
                if (distance >= float.Parse(MyInfoData.getCameraConfigure().maxValue))
                {
                    distance = float.Parse(MyInfoData.getCameraConfigure().maxValue);
                }
                if (distance <= float.Parse(MyInfoData.getCameraConfigure().minValue))
                {
                    distance = float.Parse(MyInfoData.getCameraConfigure().minValue);
                }
                cameraGameEntity.GetEntities()[cameraGameEntity.GetEntities().Length - 1].ReplaceCameraPositionChangeValue(distance - float.Parse(MyInfoData.getCameraConfigure().minValue));
                cameraGameEntity.GetEntities()[cameraGameEntity.GetEntities().Length - 1].ReplaceCameraDistance(distance, cameraGameEntity.GetEntities()[cameraGameEntity.GetEntities().Length - 1].cameraDistance.extraValue);
            }
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        // Requires Position even though the trigger watches Level, so a tank without Position gets
        // no camera update.
        return entity.hasPosition && entity.iD.ID == MyInfoData.ID;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level, GameMatcher.ID));
    }
}
