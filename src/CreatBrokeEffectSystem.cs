/*
 * Declares three marker components and a reactive system that turns tank-broken-effect entities
 * into pooled visual objects. When an entity has TankBrokenEffect, Position and Prefab all at
 * once, the system loads the prefab named in its Prefab component from Resources and spawns it
 * from the pool named "p" at the entity's position. It then marks that entity for destruction, so
 * each request entity yields exactly one spawn.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Entitas.CodeGeneration;

[Game]
public class IsFirstKillComponent : IComponent { }

[Game]
public class TankBrokenEffectComponent : IComponent { }

[Game]
public class IsPlayEffectComponent : IComponent { }

public class CreatBrokeEffectSystem : ReactiveSystem<GameEntity> {
    private readonly GameContext gamectx;
    Transform brokenEffet;
    public CreatBrokeEffectSystem(Contexts ctx) : base(ctx.game)
    {
        gamectx = ctx.game;
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            // The Resources path comes from the entity's Prefab component; the same path is loaded
            // again for every entity in the batch.
            brokenEffet = PathologicalGames.PoolManager.Pools["p"].Spawn(Resources.Load(entity.prefab.prefabName) as GameObject);
            brokenEffet.gameObject.transform.position = entity.position.position;
            // The entity is flagged Destroy right after spawning, so it only serves as a one-shot
            // request.
            entity.isDestroy = true;
        }

    }
    protected override bool Filter(GameEntity entity)
    {
        return entity.hasPrefab;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.TankBrokenEffect, GameMatcher.Position, GameMatcher.Prefab));
    }

}
