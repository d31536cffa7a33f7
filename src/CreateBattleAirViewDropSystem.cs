/*
 * Spawns the AirDrop prefab from pool "p" at the position of each entity that has both the
 * air-drop flag and a Position, and links it to the entity. The object is not stored in the
 * entity's GameObject component. CreateBattleAirDropPropViewSystem stores its own prop object
 * there.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;


public class CreateBattleAirViewDropSystem : ReactiveSystem<GameEntity>
{

    GameObject go;

    public CreateBattleAirViewDropSystem(Contexts ctx) : base(ctx.game)
    {
        go = Resources.Load<GameObject>("AirDrop");
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            Transform t = PathologicalGames.PoolManager.Pools["p"].Spawn(go, entity.position.position, Quaternion.identity);
            t.gameObject.LinkEntity(entity);
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return true;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.BattleAirdrop, GameMatcher.Position));
    }
}
