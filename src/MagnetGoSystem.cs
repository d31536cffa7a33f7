using Entitas;

/// <summary>
/// 磁铁: a tank's magnet (MagnetGo) pulls pickups for its HoldOnTime frames, then goes away; its
/// tank's death sets the time to 0.
/// </summary>
public class MagnetGoSystem : IExecuteSystem
{
    IGroup<GameEntity> magnets;

    public MagnetGoSystem(Contexts ctx)
    {
        magnets = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.MagnetGo, GameMatcher.HoldOnTime));
    }

    public void Execute()
    {
        foreach (GameEntity magnet in magnets.GetEntities())
        {
            if (magnet.holdOnTime.value <= 0)
            {
                magnet.isDestroy = true;
            }
            else
            {
                magnet.ReplaceHoldOnTime(magnet.holdOnTime.value - 1);
            }
        }
    }
}
