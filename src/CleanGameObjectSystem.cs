/*
 * Tears down the scene side of game entities that gain the Destroy flag. A grass-tagged entity is
 * first removed from GrassObject's registry. Pooled entities return their object to pool "p";
 * others with a GameObject have it destroyed, except shell explosions. Tanks with an AI target
 * also get score 0 and lose the target's object; DoubleKillSystem ignores that zero score.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CleanGameObjectSystem : ReactiveSystem<GameEntity> {

	readonly GameContext ctx;

	public CleanGameObjectSystem(Contexts ctx) : base(ctx.game)
    {
		this.ctx = ctx.game;
	}

	protected override void Execute(List<GameEntity> entities) {
		foreach (var e in entities) {
            if (e.hasInGrass&&e.isGrassP) {
                GrassObject.instance.removeGrassID(e.inGrass.id);
            }
            if (e.isPoolManager)
            {
                PathologicalGames.PoolManager.Pools["p"].Despawn(e.gameObject.gameObject.transform);
            }
            else if (e.hasGameObject) {
                if (e.isTank && e.hasAITarget) {
                    e.ReplaceScore(0);
                    UnityEngine.Object.Destroy(e.aITarget.targetT.gameObject);
                }

                if (!e.isShellExplosion)
                {
                    UnityEngine.Object.Destroy(e.gameObject.gameObject);
                }
            }
		}
	}

	protected override bool Filter(GameEntity entity) {
		return entity.isDestroy;
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
		return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Destroy));
	}
}
