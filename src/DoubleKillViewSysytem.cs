/*
 * Shows kill-streak tips from the DoubleKill and Score components of a tank. Only the first
 * collected entity is read, so any other entities in the same batch are ignored.
 */
using System.Collections.Generic;
using Entitas;

public class DoubleKillViewSysytem : ReactiveSystem<GameEntity> {
    public DoubleKillViewSysytem(Contexts ctx) : base(ctx.game)
    {

    }
    protected override void Execute(List<GameEntity> entities)
    {
        GameEntity entity = entities[0];
        // Traces: score 5 and doubleKill 3 pushes 3. Score 5 and doubleKill 1 pushes -1. Score 1
        // and doubleKill 1 pushes 1. Score 0, or doubleKill 0, pushes nothing.
        if (entity.score.score > 1)
        {
            if (entity.doubleKill.value > 1)
            {
                SkillTip.Instance.Push(entity.doubleKill.value);
            }
            else if (entity.doubleKill.value == 1)
            {
                SkillTip.Instance.Push(-1);
            }
        }
        else if(entity.score.score == 1 && entity.doubleKill.value == 1)
        {
            SkillTip.Instance.Push(1);
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        return entity.hasDoubleKill;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.DoubleKill, GameMatcher.Score));

    }
}
