using System;
using System.Collections.Generic;
using Entitas;
using PathologicalGames;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Reacts to entities that gain ChargeEffect together with Prefab, and spawns the named prefab from
/// the "p" pool at the entity's position. The dashing tank has both too; only the effect entity gets
/// a view here.
/// </summary>
public class CreatChargingEffectSystem:ReactiveSystem<GameEntity>
{
    readonly GameContext gamectx;
    Transform chargeEffectTran;
    public CreatChargingEffectSystem(Contexts ctx):base(ctx.game)
    {
        gamectx = ctx.game;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            // The prefab is loaded from Resources by name on every spawn, so prefabName must match
            // a path under a Resources folder.
            chargeEffectTran = PoolManager.Pools["p"].Spawn((GameObject)Resources.Load(e.prefab.prefabName));
            // Linking ties the spawned object to the entity so later systems can reach the view
            // from the entity.
            chargeEffectTran.gameObject.LinkEntity(e);
            chargeEffectTran.gameObject.transform.position = e.position.position;
        }
    }

    protected override bool Filter (GameEntity entity)
    {
        return entity.hasPrefab && !entity.isTank;
    }

    protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context)
    {
         // Fires only once both ChargeEffect and Prefab are present, whichever of the two is added
         // last.
         return context.CreateCollector (GameMatcher.AllOf(GameMatcher.ChargeEffect,GameMatcher.Prefab));
    }
}
