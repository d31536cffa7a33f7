/*
 * Destroys every game entity collected when the Destroy flag is added, if it still has the flag
 * when the batch runs, walking the batch from its end.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CleanGameEntitySystem : ReactiveSystem<GameEntity> {

	readonly GameContext ctx;

	public CleanGameEntitySystem(Contexts ctx) : base(ctx.game)
    {
		this.ctx = ctx.game;
	}

	protected override void Execute(List<GameEntity> entities) {
		for (int i = entities.Count - 1; i >= 0; i--) {
			entities[i].Destroy();
		}
	}

	protected override bool Filter(GameEntity entity) {
		return entity.isDestroy;
	}

	protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
		return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Destroy));
	}
}
