using Entitas;

/// <summary>
/// 草丛隐身: a tank in a grass patch (InGrass id not 0) is hidden (Render false) from the player,
/// unless the player's tank is in the same patch; the player always sees its own tank.
/// </summary>
public class RenderSystem : IExecuteSystem
{
    IGroup<GameEntity> tanks;

    public RenderSystem(Contexts ctx)
    {
        tanks = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.Render, GameMatcher.InGrass));
    }

    public void Execute()
    {
        int myGrass = 0;
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (tank.iD.ID == MyInfoData.ID)
            {
                myGrass = tank.inGrass.id;
            }
        }
        foreach (GameEntity tank in tanks.GetEntities())
        {
            bool isRender = tank.iD.ID == MyInfoData.ID || tank.inGrass.id == 0 || tank.inGrass.id == myGrass;
            if (tank.render.isRender != isRender)
            {
                tank.ReplaceRender(isRender);
            }
        }
    }
}
