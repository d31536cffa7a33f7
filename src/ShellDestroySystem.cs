/*
 * Collects game entities that gain both ID and Shell, and at execution keeps only those still
 * flagged Shell; Entitas clears the collector after each run.
 */
using Entitas;
using System.Collections.Generic;

public class ShellDestroySystem : ReactiveSystem<GameEntity> {
    readonly GameContext ctx;
    public ShellDestroySystem(Contexts ctx) : base(ctx.game) {
        this.ctx = ctx.game;
    }

	protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        { 
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        // Shell may have been unset between collection and execution, so the flag is checked again
        // here.
        return entity.isShell;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.ID,GameMatcher.Shell));
    }
}
