/*
 * Queues a death visual effect when a tank runs out of health, but only if the tank can be seen on
 * screen. The trigger fires when a Tank entity gains NoHealth or has it replaced, and Filter keeps
 * only entities whose flag is true. Each kept tank's world position is projected to screen space
 * and checked against the screen rectangle. The effect name and prefab are resolved lazily and
 * cached in fields. The same CFXObject instance is filled in and handed to
 * CFXListCtrl.instance.addCFX for every visible death.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CreatBrokenEffectEntitySystem : ReactiveSystem<GameEntity> {
    private readonly GameContext gamectx;
    private Vector3 v;
    private float width;
    private float height;
    GameEntity brokenEffect;
    Transform brokenEffet;
    CFXObject cfxObj;
    private string _CFXName = string.Empty;
    private GameObject _cfxGo;
    /// <summary>
    /// The name is cached once it is non-empty. All three quality branches pick PathManager.death.
    /// If the VFX setting matches none of them, the field stays empty and the check runs again on
    /// every read.
    /// </summary>
    private string CFXName
    {
        get
        {
            if (_CFXName == string.Empty)
            {
                if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.high)
                {
                    _CFXName = PathManager.death;
                }
                else if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.low)
                {
                    _CFXName = PathManager.death;
                }
                else if (GlobalPersistanceData.Instance.VFXType.Value == VFXEnum.medium)
                {
                    _CFXName = PathManager.death;
                }
            }
            return _CFXName;
        }
    }
    /// <summary>
    /// Loads the prefab from Resources on the first read that finds the cache null, using CFXName
    /// as the path.
    /// </summary>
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

    public CreatBrokenEffectEntitySystem(Contexts ctx) : base(ctx.game)
    {
        gamectx = ctx.game;
        cfxObj = new CFXObject();
        // Reading the property here makes the prefab load happen at construction instead of at the
        // first death.
        GameObject go = cfxGo;
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            v = Camera.main.WorldToScreenPoint(entity.position.position);
            width = Screen.width;
            height = Screen.height;
            // The bounds are inclusive, so a point exactly on the screen edge still counts as
            // visible.
            if (v.x >= 0 && v.x <= width && v.y >= 0 && v.y <= height)
            {
                cfxObj.setCFXObject(CFXName, entity.position.position, 3, cfxGo);
                CFXListCtrl.instance.addCFX(cfxObj);
            }
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        // A NoHealth replaced with false is collected too, but it is dropped here, so revivals
        // create no effect.
        return entity.noHealth.noHealth;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth));
    }

}
