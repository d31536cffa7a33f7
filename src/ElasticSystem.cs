/*
 * Keeps Elastic and Through from both being on: when a tank's Elastic is added or replaced with
 * true, its Through is turned off.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
public class ElasticSystem : ReactiveSystem<GameEntity> {
	readonly GameContext gamectx;
	public ElasticSystem (Contexts ctx) : base (ctx.game) {
		gamectx = ctx.game;
	}

	protected override void Execute (List<GameEntity> entities) {
		foreach (var tank in entities) {
			// This replace triggers ThroughSystem, whose Filter rejects the tank because Through
			// is now false, so the two systems do not bounce.
			if (tank.through.through) {
				tank.ReplaceThrough (false);
			}
		}
	}

	protected override bool Filter (GameEntity entity) {
		return entity.hasElastic && entity.elastic.elastic && entity.hasThrough;
	}

	protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
		return context.CreateCollector (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Elastic));
	}
}
