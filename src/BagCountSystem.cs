using Entitas;

/// <summary>
/// 弹夹装填: a tank whose bag is not full loads one shell each reload time (BagCountCD counts the
/// seconds down, then starts again from the ReLoad config).
/// </summary>
public class BagCountSystem : IExecuteSystem
{
    IGroup<GameEntity> tanks;

    public BagCountSystem(Contexts ctx)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BagCount, GameMatcher.CurrentBagCount, GameMatcher.BagCountCD));
    }

    public void Execute()
    {
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (tank.currentBagCount.value >= tank.bagCount.bagCount)
            {
                continue;
            }
            float time = tank.bagCountCD.time - 1.0f / FPSCtrl.FPS;
            if (time <= 0)
            {
                tank.ReplaceCurrentBagCount(tank.currentBagCount.value + 1);
                time = float.Parse(MyInfoData.getReLoadConfigure(1).time);
            }
            tank.ReplaceBagCountCD(time);
        }
    }
}
