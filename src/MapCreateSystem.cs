/*
 * Replaces the current map in two reactive steps. CreateMapEntitySystem reacts to an entity
 * carrying NextMap and Num. It flags the existing Map entities for destruction, creates a new Map
 * entity with that number, stores the number in MyInfoData.num and marks the prop input entities
 * for PropInputSystem. CreateMapViewSystem then reacts to the new Map entity, picks a prefab from
 * the map configuration and links the GameObject to the entity.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using Pathfinding;
using UnityEngine.AI;

[Game]
public class Map : IComponent
{

}
[Game]
public class NextMap : IComponent
{

}


/// <summary>
/// Map number: it selects the map configuration and, through MyInfoData.num, the prop configuration
/// read in PropInputSystem.
/// </summary>
[Game]
public class NumComponent : IComponent
{
    public int num;
}


public class CreateMapEntitySystem : ReactiveSystem<GameEntity>
{
    readonly GameContext ctx;

    public CreateMapEntitySystem(Contexts ctx) : base(ctx.game)
    {
        this.ctx = ctx.game;
    }

    int currentNum = 1;

    protected override void Execute(List<GameEntity> entities)
    {
        // The old Map entities are flagged before the new one is created, so the entity made below
        // is not marked for destruction itself.
        var map = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Map));
        foreach (var m in map.GetEntities())
        {
            m.isDestroy = true;
        }
        foreach (var mapEntity in entities)
        {
            var game = ctx.CreateEntity();
            game.isMap = true;
            game.ReplaceNum(mapEntity.num.num);
            MyInfoData.num = mapEntity.num.num;
            // InputEnterNewMap is set only when a blood input exists, and FirstEnterMapBuildProp
            // clears it. The exp, mexp and magnet groups are indexed at 0 without a length check,
            // so those entities must exist whenever a blood input does.
            var blood = Contexts.sharedInstance.input.GetGroup(InputMatcher.BloodInput);
            if (blood.GetEntities().Length > 0)
            {
                var lastEntityBlood = blood.GetEntities()[blood.GetEntities().Length - 1];
                lastEntityBlood.ReplaceInputEnterNewMap(true);
                var exp = Contexts.sharedInstance.input.GetGroup(InputMatcher.AllOf(InputMatcher.ExpInput));
                exp.GetEntities()[0].ReplaceInputEnterNewMap(true);
                var mExp = Contexts.sharedInstance.input.GetGroup(InputMatcher.AllOf(InputMatcher.MExpInput));
                mExp.GetEntities()[0].ReplaceInputEnterNewMap(true);
                var magent = Contexts.sharedInstance.input.GetGroup(InputMatcher.AllOf(InputMatcher.MagnetInput));
                magent.GetEntities()[0].ReplaceInputEnterNewMap(true);
            }
        }
    }


    protected override bool Filter(GameEntity entity)
    {
        return entity.hasNum;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.NextMap, GameMatcher.Num));;
    }
}

public class CreateMapViewSystem : ReactiveSystem<GameEntity>
{
    public CreateMapViewSystem(Contexts ctx) : base(ctx.game)
    {
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            MyLog.DebugLog(EazyToRead.creatScene,MyLog.LogColor.blue);
            string source = string.Empty;
            // In guidance mode map "1" is always loaded and tankScenes is left unchanged.
            if (GlobalPersistanceData.isGuidance)
            {
                source = MyInfoData.getMapConfigure("1").PrefabName;
            }
            else
            {
                GlobalPersistanceData.Instance.tankScenes = e.num.num;
                source = MyInfoData.getMapConfigure(e.num.num.ToString()).PrefabName;
            }
            GameObject go;
            // Map 4 loads no prefab and reuses the scene's AstarPath object, so that object must
            // already be in the scene.
            if (e.num.num != 4)
            {
                go = GameObject.Instantiate(Resources.Load(source)) as GameObject;
            }
            else
            {
                go = GameObject.FindObjectOfType<AstarPath>().gameObject;
            }
            EntityLinkExtension.LinkEntity(go, e);
            // Entitas throws on adding a component that is already present, so Add runs only when
            // the entity has no GameObject yet.
            if (!e.hasGameObject)
            {
                e.AddGameObject(go);
            }
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isMap && entity.hasNum;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Map, GameMatcher.Num));
    }
}
