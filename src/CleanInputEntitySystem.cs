/*
 * Destroys every input entity collected when the InputDestroy flag is added, provided the flag is
 * still set when the batch runs, walking the batch from its end.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CleanInputEntitySystem : ReactiveSystem<InputEntity> {

	readonly InputContext ctx;

	public CleanInputEntitySystem(Contexts ctx) : base(ctx.input)
    {
		this.ctx = ctx.input;
	}

	protected override void Execute(List<InputEntity> entities) {
		for (int i = entities.Count - 1; i >= 0; i--) {
			entities[i].Destroy();
		}
	}

	protected override bool Filter(InputEntity entity) {
		return entity.isInputDestroy;
	}

	protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context) {
		return context.CreateCollector(InputMatcher.AllOf(InputMatcher.InputDestroy));
	}
}
