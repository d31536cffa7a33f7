/*
 * Applies a tank's queued health changes. When UpdateHealth is added or replaced with a non-empty
 * list, each entry is added to current health in order, capped at the tank's maximum Health. An
 * upLeveltoFull entry also sets CurrentHealthToFull. The list is then cleared in place. Each
 * ReplaceCurrentHealth is what HealthSystem reacts to for deaths.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;
using UnityEngine;

public class UpdateCurrentHealthSystem : ReactiveSystem<GameEntity> {

    public UpdateCurrentHealthSystem(Contexts ctx) : base(ctx.game){

    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            foreach (UpdateHealthObject updateHealthObject in entity.updateHealth.updateHealthList)
            {
                // Only the upper bound is enforced. Example: 80 + 30 with max 100 gives 100, while
                // a negative delta may take health to 0 or below.
                if (entity.currentHealth.currentHealth + updateHealthObject.health <= entity.health.Health)
                {
                    entity.ReplaceCurrentHealth(entity.currentHealth.currentHealth + updateHealthObject.health);
                }
                else
                {
                    entity.ReplaceCurrentHealth(entity.health.Health);
                }
                if(updateHealthObject.updateType == UpdateHealthType.upLeveltoFull)
                {
                    entity.ReplaceCurrentHealthToFull(true);
                }
            }
            // The list is cleared without a Replace call, so clearing does not trigger this system
            // again.
            entity.updateHealth.updateHealthList.Clear();
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        // Empty queues are skipped.
        return entity.updateHealth.updateHealthList.Count > 0;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.UpdateHealth));
    }

}
