using Entitas;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 生成道具: while a pickup input (blood, exp, big exp, magnet) is put down by PropInputSystem, one
/// pickup of its kind is placed each frame at a random point of the map, up to the map's maxCount
/// of that kind. A pickup is an entity (PropBlood/PropExp/PropMExp/PropMagnet, Position) with its
/// view ("Blood", "Exp", "MExp", "Magnet") spawned from pool "p". In the tutorial the exp lies
/// around the arrow at GuidanceSettingDate.expPos.
/// </summary>
public class CreatPropSystem : IExecuteSystem
{
    readonly GameContext gamectx;
    readonly InputContext inputctx;
    IGroup<GameEntity> bloods;
    IGroup<GameEntity> exps;
    IGroup<GameEntity> mExps;
    IGroup<GameEntity> magnets;

    public CreatPropSystem(Contexts ctx)
    {
        gamectx = ctx.game;
        inputctx = ctx.input;
        bloods = gamectx.GetGroup(GameMatcher.PropBlood);
        exps = gamectx.GetGroup(GameMatcher.PropExp);
        mExps = gamectx.GetGroup(GameMatcher.PropMExp);
        magnets = gamectx.GetGroup(GameMatcher.PropMagnet);
    }

    public void Execute()
    {
        string num = MyInfoData.num.ToString();
        if (isPutDown(inputctx.bloodInputEntity) && bloods.count < int.Parse(MyInfoData.getBloodConfigure(num).maxCount))
        {
            CreatProp("Blood", randomPosition()).isPropBlood = true;
        }
        if (isPutDown(inputctx.expInputEntity) && exps.count < int.Parse(MyInfoData.getExpConfigure(num).maxCount))
        {
            Vector3 pos = GlobalPersistanceData.isGuidance
                ? GuidanceSettingDate.expPos + new Vector3(Random.Range(-2f, 2f), 0, Random.Range(-2f, 2f))
                : randomPosition();
            CreatProp("Exp", pos).isPropExp = true;
        }
        if (isPutDown(inputctx.mExpInputEntity) && mExps.count < int.Parse(MyInfoData.getMExpConfigure(num).maxCount))
        {
            CreatProp("MExp", randomPosition()).isPropMExp = true;
        }
        if (isPutDown(inputctx.magnetInputEntity) && magnets.count < int.Parse(MyInfoData.getMagnetConfigure(num).maxCount))
        {
            CreatProp("Magnet", randomPosition()).isPropMagnet = true;
        }
    }

    bool isPutDown(InputEntity e)
    {
        return e != null && e.hasPutDownOn && e.putDownOn.isTrue;
    }

    Vector3 randomPosition()
    {
        return RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f);
    }

    GameEntity CreatProp(string prefabName, Vector3 position)
    {
        GameEntity prop = gamectx.CreateEntity();
        prop.AddPosition(position);
        Transform view = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(prefabName), position, Quaternion.identity);
        view.gameObject.LinkEntity(prop);
        prop.AddGameObject(view.gameObject);
        prop.isPoolManager = true;
        return prop;
    }
}
