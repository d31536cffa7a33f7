using System.Collections.Generic;
using Entitas;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 生成道具模式的道具: in HighLevel mode, while a prop-modle input (health, grass, mine, brambles,
/// more attack) is put down by PropInputSystem, one pickup of its kind is placed each frame at a
/// random point of the map, up to the MaxCount of its PropsModle config lying there. A pickup is an
/// entity (Position, GameObject) with its view ("HealthPropModle", "GrassPropModle",
/// "MinePropModle", "BramblesPropModle", "MoreAttackPropModle") spawned from pool "p"; its
/// PropModleBaseCtrl gives the prop to the tank that touches it.
/// </summary>
public class CreatPropModleSystem : IExecuteSystem
{
    readonly GameContext gamectx;
    readonly InputContext inputctx;
    readonly Dictionary<string, List<GameEntity>> props = new Dictionary<string, List<GameEntity>>();

    public CreatPropModleSystem(Contexts ctx)
    {
        gamectx = ctx.game;
        inputctx = ctx.input;
    }

    public void Execute()
    {
        if (GlobalPersistanceData.CurrentGameMode != GlobalPersistanceData.GameMode.HighLevel)
        {
            return;
        }
        if (isPutDown(inputctx.healthPropModleInputEntity))
        {
            CreatProp("HealthPropModle", MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle).MaxCount);
        }
        if (isPutDown(inputctx.grassPropModleInputEntity))
        {
            CreatProp("GrassPropModle", MyInfoData.getPropsModleGrass(GlobalPersistanceData.Instance.grassPropsModle).MaxCount);
        }
        if (isPutDown(inputctx.minePropModleInputEntity))
        {
            CreatProp("MinePropModle", MyInfoData.getPropsModleMine(GlobalPersistanceData.Instance.minePropsModle).MaxCount);
        }
        if (isPutDown(inputctx.bramblesPropModleInputEntity))
        {
            CreatProp("BramblesPropModle", MyInfoData.getPropsModleBrambles(GlobalPersistanceData.Instance.bramblesPropsModle).MaxCount);
        }
        if (isPutDown(inputctx.moreAttackPropModleInputEntity))
        {
            CreatProp("MoreAttackPropModle", MyInfoData.getPropsModleMoreAttack(GlobalPersistanceData.Instance.MoreAttackPropsModle).MaxCount);
        }
    }

    bool isPutDown(InputEntity e)
    {
        return e != null && e.hasPutDownOn && e.putDownOn.isTrue;
    }

    void CreatProp(string prefabName, string maxCount)
    {
        if (!props.ContainsKey(prefabName))
        {
            props[prefabName] = new List<GameEntity>();
        }
        props[prefabName].RemoveAll(e => !e.isEnabled);
        if (props[prefabName].Count >= int.Parse(maxCount))
        {
            return;
        }
        Vector3 position = RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f);
        GameEntity prop = gamectx.CreateEntity();
        prop.AddPosition(position);
        Transform view = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(prefabName), position, Quaternion.identity);
        view.gameObject.LinkEntity(prop);
        prop.AddGameObject(view.gameObject);
        prop.isPoolManager = true;
        props[prefabName].Add(prop);
    }
}
