using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// 创建坦克: makes each tank's view from its Prefab (e.g. "tank1") at its position, links it both
/// ways to the entity and gives its TankCtrl and its magnet (MagnetCtrl) the tank's id before the
/// view's Start runs.
/// </summary>
public class CreateTankViewSystem : ReactiveSystem<GameEntity>
{
    public CreateTankViewSystem(Contexts ctx) : base(ctx.game)
    {
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            GameObject tankGameObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(entity.prefab.prefabName), entity.position.position, entity.rotation.rotation);
            tankGameObject.LinkEntity(entity);
            entity.ReplaceGameObject(tankGameObject);
            tankGameObject.GetComponent<TankCtrl>().setId(entity.iD.ID);
            tankGameObject.GetComponentInChildren<MagnetCtrl>().ID = entity.iD.ID;
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isTank && entity.hasPrefab && entity.hasPosition && !entity.hasGameObject;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Prefab, GameMatcher.Position, GameMatcher.Rotation));
    }
}
