using Entitas;

/// <summary>
/// 复活buff: a revived tank (Revive, from GameCtrl.revive) has its attack raised by attackBuff
/// times and its crit by critBuff for cdTick frames; then the buff is taken back and Revive
/// removed (TankCtrl hides the buff effect).
/// </summary>
public class ReviveBuffSystem : IExecuteSystem
{
    IGroup<GameEntity> tanks;
    System.Collections.Generic.List<GameEntity> buffed = new System.Collections.Generic.List<GameEntity>();

    public ReviveBuffSystem(Contexts ctx)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Revive, GameMatcher.Attack, GameMatcher.Crit));
    }

    public void Execute()
    {
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (!buffed.Contains(tank))
            {
                buffed.Add(tank);
                tank.ReplaceAttack(tank.attack.attack * tank.revive.attackBuff);
                tank.ReplaceCrit(tank.crit.crit + tank.revive.critBuff);
            }
            if (tank.revive.cdTick > 0)
            {
                tank.ReplaceRevive(tank.revive.cdTick - 1, tank.revive.attackBuff, tank.revive.critBuff);
            }
            else
            {
                buffed.Remove(tank);
                tank.ReplaceAttack(tank.attack.attack / tank.revive.attackBuff);
                tank.ReplaceCrit(tank.crit.crit - tank.revive.critBuff);
                tank.RemoveRevive();
            }
        }
        buffed.RemoveAll(e => !e.isEnabled || !e.hasRevive);
    }
}
