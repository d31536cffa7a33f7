/*
 * Declares the Character flag. When an entity gains it, the system instantiates the TankCharacter
 * prefab at the entity's position without pooling, links and stores the object, and hands the
 * entity's ID to its TankCharacterCtrl.
 */
using System;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

[Game]
public class CharacterComponent : IComponent { }

public class CreateCharacterViewSystem : ReactiveSystem<GameEntity>
{
    GameObject characterMove;
    public CreateCharacterViewSystem(Contexts ctx) : base (ctx.game)
    {
        characterMove = (GameObject)Resources.Load("TankCharacter");
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            GameObject characterGameObject = UnityEngine.Object.Instantiate(characterMove, entity.position.position, Quaternion.identity);

			characterGameObject.LinkEntity(entity);
            entity.ReplaceGameObject(characterGameObject);
            // The entity must already have Position and ID, and the prefab must carry
            // TankCharacterCtrl, or these lines fail.
            TankCharacterCtrl tankCharacterCtrl = characterGameObject.GetComponent<TankCharacterCtrl>();
            tankCharacterCtrl.ID = entity.iD.ID;

        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isCharacter;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Character));
    }
}
