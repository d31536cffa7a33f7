/*
 * Queues a muzzle fire effect at a tank's shell transform whenever that tank fires with ammunition
 * left, but only if the muzzle is on screen. The trigger collects Tank entities that have Fire and
 * ShellType. Filter re-checks the Fire flag and requires a current bag count above zero. The
 * effect name follows the VFX quality setting and is cached, and its prefab is loaded from
 * Resources on first use (forced in the constructor). One shared CFXObject is filled in and passed
 * to CFXListCtrl for every visible shot.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using PathologicalGames;

public class CreatFireEffectEntitySystem : ReactiveSystem<GameEntity> {
    private readonly GameContext gamectx;
    private IGroup<GameEntity> gameEntities;
    private Transform fireEffectTrans;
    private Vector3 v;
    private float width;
    private float height;
    GameEntity fireEffectEntity;
    Transform fireEffet;
    CFXObject cfxObj;
    private string _CFXName = string.Empty;
    private GameObject _cfxGo;
    private string CFXName
    {
        get
        {
            // The name is resolved only while it is still empty. Each quality level maps to its
            // own prefab name. An unmatched setting leaves the name empty, so the lookup is
            // retried on every read.
            if (_CFXName == string.Empty)
            {
                if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.high)
                {
                    _CFXName = "TankFireEffect_hight";
                }
                else if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.low)
                {
                    _CFXName = "TankFireEffect_low";
                }
                else if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.medium)
                {
                    _CFXName = "TankFireEffect_medium";
                }
            }
            return _CFXName;
        }
    }
    private GameObject cfxGo
    {
        get
        {
            if (_cfxGo == null)
            {
                _cfxGo = Resources.Load<GameObject>(CFXName);
            }
            return _cfxGo;
        }
    }

    public CreatFireEffectEntitySystem(Contexts ctx) : base(ctx.game)
    {
        gamectx = ctx.game;
        cfxObj = new CFXObject();
        // Reading cfxGo here preloads the prefab during construction.
        GameObject go = cfxGo;
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            // The muzzle point comes from the TankCtrl on the entity's linked GameObject. Every
            // firing tank must therefore carry that MonoBehaviour and a non-null ShellTransform.
            fireEffectTrans = entity.gameObject.gameObject.GetComponent<TankCtrl>().ShellTransform;
            v = Camera.main.WorldToScreenPoint(fireEffectTrans.position);
            width = Screen.width;
            height = Screen.height;
            // The screen test is inclusive of the edges and is run against the muzzle position,
            // not the tank body.
            if (v.x >= 0 && v.x <= width && v.y >= 0 && v.y <= height)
            {
                cfxObj.setCFXObject(CFXName, fireEffectTrans.position, 1, cfxGo);
                CFXListCtrl.instance.addCFX(cfxObj);
            }
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        // Entities are also collected when ShellType changes, so Fire is checked again here. A
        // tank with an empty bag (count 0) shows no effect.
        return entity.isFire && entity.currentBagCount.value > 0;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Fire, GameMatcher.ShellType));
    }

}
