/*
 * Reacts to tanks collected with Tank, SkillType and SkillPutDown, keeping those whose skill is
 * xuliFire and whose press state is Down. For each one, it reads the ShellTransform of the tank's
 * TankCtrl, projects it to screen pixels, and creates a new game entity with that position and
 * isXuliFireEffect set. The fields are per-iteration scratch values that each loop pass
 * overwrites.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class CreatxuliFireEffectEntitySystem:ReactiveSystem<GameEntity>
{
    readonly GameContext gamectx;
    Transform xulifireEffectT;
    Vector3 v;
    float width, height;
    GameEntity xuliFireEffect;
    public CreatxuliFireEffectEntitySystem(Contexts ctx):base(ctx.game)
    {
        gamectx = ctx.game;
    }

    protected override void Execute (List<GameEntity> entities)
    {
        foreach (var e in entities)
        {
            xulifireEffectT = e.gameObject.gameObject.GetComponent<TankCtrl>().ShellTransform;
            v = Camera.main.WorldToScreenPoint(xulifireEffectT.position);
            width   = Screen.width;     // - 获取实时屏幕的宽  
            height  = Screen.height;    // - 获取实时屏幕的高  
            // Screen.width and Screen.height are read on every pass, so the bounds follow
            // resolution changes; a shell position outside the pixel rectangle creates no effect
            // entity.
            if(v.x >= 0f && v.x <= width && v.y >= 0f && v.y <= height)
            {
                xuliFireEffect = gamectx.CreateEntity();
                xuliFireEffect.AddPosition(xulifireEffectT.position);
                xuliFireEffect.isXuliFireEffect = true;
            }
        }
    }

    protected override bool Filter (GameEntity entity)
    {
        return entity.skillType.skill == SkillTypeEnum.xuliFire
            && entity.skillPutDown.skillPutDowntype == SkillPutDownType.Down;
    }

    protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context)
    {
         return context.CreateCollector (GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.SkillType,GameMatcher.SkillPutDown));
    }
}
