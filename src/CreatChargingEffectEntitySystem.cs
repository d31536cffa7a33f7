/*
 * Spawns a charge effect entity at a tank's position when the tank's SkillType or SkillPutDown is
 * added or replaced and the state is Charge with the key Down. The new entity is flagged
 * ChargeEffect and PoolManager and names the prefab "CharginEffect". It takes the tank's position
 * only once, at spawn.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CreatChargingEffectEntitySystem : ReactiveSystem<GameEntity>
{
    readonly GameContext gamectx;
    GameEntity chageEffectEntity;

    public CreatChargingEffectEntitySystem(Contexts ctx) : base(ctx.game)
    {
        gamectx=ctx.game;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach(var entity in entities)
        {
            chageEffectEntity = gamectx.CreateEntity();
            chageEffectEntity.isChargeEffect = true;
            chageEffectEntity.AddPosition(entity.position.position);
            chageEffectEntity.isPoolManager=true;
            chageEffectEntity.AddPrefab("CharginEffect");
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        // The trigger fires on any add or replace of these components, so each qualifying change
        // while Charge and Down spawns another effect entity.
        return entity.skillType.skill == SkillTypeEnum.Charge && entity.skillPutDown.skillPutDowntype == SkillPutDownType.Down;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.SkillType,GameMatcher.SkillPutDown));
    }
}
