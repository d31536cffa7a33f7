/*
 * Turns fire input into the Fire flag on matching tanks. Input entities that have InputFire and
 * PutDownOn (and, through Filter, CoolDown) are matched by ID against game entities with ID, Tank
 * and TankCanFire. A match sets isFire when the input is pressed and the tank may fire. A
 * charged-fire skill that is held down blocks firing and leaves the flag alone. Every other case
 * clears the flag.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class FireSystem : ReactiveSystem<InputEntity>{
    private readonly InputContext ctx;
    private readonly GameContext gamecontext;
    private IGroup<GameEntity> gameEntities;
    public FireSystem(Contexts ctx) : base(ctx.input)
    {
        this.ctx = ctx.input;
        gamecontext = ctx.game;
        // The group stays live, so tanks that gain or lose TankCanFire are picked up
        // automatically.
        gameEntities = ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.ID, GameMatcher.Tank, GameMatcher.TankCanFire));

    }
    protected override void Execute(List<InputEntity> entities)
    {
        foreach (InputEntity inputEntity in entities)
        {
            // The group is snapshotted and scanned in full for each input entity, so the cost is
            // inputs times tanks.
            foreach (GameEntity entity in gameEntities.GetEntities())
            {
                if (entity.iD.ID == inputEntity.inputID.id)
                {
                    if (inputEntity.putDownOn.isTrue && entity.tankCanFire.canFire)
                    {
                        if (entity.skillType.skill == SkillTypeEnum.xuliFire && entity.skillPutDown.skillPutDowntype == SkillPutDownType.Down)
                        {
                            // Skipping here leaves isFire at whatever value it had before, neither
                            // set nor cleared.
                            continue;
                        }
                        entity.isFire = true;
                    }
                    else
                    {
                        // This also covers a pressed input on a tank whose canFire is false.
                        entity.isFire = false;
                    }

                }
            }
        }
    }
    protected override bool Filter(InputEntity entity)
    {
        // The trigger does not require CoolDown, so input entities without it are dropped here.
        return entity.hasPutDownOn && entity.hasCoolDown;
    }
    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context)
    {
        return context.CreateCollector(InputMatcher.AllOf(InputMatcher.InputFire, InputMatcher.PutDownOn));

    }

}
