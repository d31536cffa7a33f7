/*
 * Spawns a pooled GameObject for each entity that has both FireEffect and Prefab, using the prefab
 * path from the entity and the pool named "p". The spawned object is linked to the entity with
 * Entitas' LinkEntity and placed at the entity's Position and Rotation. Those two components are
 * not part of the trigger, so the creator must add them before or with FireEffect and Prefab.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using Entitas.CodeGeneration;

public class CreatFireEffectSystem : ReactiveSystem<GameEntity> {
    private readonly GameContext gamectx;
    Transform fireEffet;
    public CreatFireEffectSystem(Contexts ctx) : base(ctx.game)
    {
        gamectx = ctx.game;
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            fireEffet = PathologicalGames.PoolManager.Pools["p"].Spawn(Resources.Load(entity.prefab.prefabName) as GameObject);
            // Linking happens before positioning. The link stays tied to this entity until it is
            // unlinked elsewhere.
            fireEffet.gameObject.LinkEntity(entity);
            fireEffet.gameObject.transform.position = entity.position.position;
            fireEffet.gameObject.transform.rotation = entity.rotation.rotation;
        }

    }
    protected override bool Filter(GameEntity entity)
    {
        return entity.hasPrefab;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.FireEffect, GameMatcher.Prefab));
    }

}
