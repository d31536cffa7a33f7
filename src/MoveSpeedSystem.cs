using System.Collections.Generic;
using Entitas;

/// <summary>
/// 移动速度: a tank moves at its level speed plus its extra speed (speed-up skill, upgrades), times
/// the slow-down percent (charging a shot); e.g. levelSpeed 5, extraSpeed 2, percent 0.5 give 3.5.
/// </summary>
public class MoveSpeedSystem : ReactiveSystem<GameEntity>
{
    public MoveSpeedSystem(Contexts ctx) : base(ctx.game)
    {
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity tank in entities)
        {
            tank.ReplaceMoveSpeed((tank.extraSpeed.levelSpeed + tank.extraSpeed.extraSpeed) * tank.extraSpeed.percent);
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasExtraSpeed;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ExtraSpeed));
    }
}
