/*
 * Keeps Through and Elastic from both being on: when a tank's Through is added or replaced with
 * true, its Elastic is turned off.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
public class ThroughSystem : ReactiveSystem<GameEntity> {
	readonly GameContext gamectx;
	public ThroughSystem (Contexts ctx) : base (ctx.game) {
		gamectx = ctx.game;
	}
	protected override void Execute (List<GameEntity> entities) {
		foreach (var tank in entities) {
			// This replace triggers ElasticSystem, whose Filter rejects the tank because Elastic
			// is now false, so neither system loops.
			if (tank.elastic.elastic) {
				tank.ReplaceElastic (false);
			}
		}
	}

	protected override bool Filter (GameEntity entity) {
		return entity.hasThrough && entity.through.through && entity.hasElastic;
	}

	protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context) {
		return context.CreateCollector (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Through));
	}
}
