using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// 炮弹击中: a shell that touched something (CreatHit, from ShellCtrl) explodes there as a Hit
/// entity carrying its owner, radius and damage, and is destroyed. A piercing shell goes on
/// through tanks, and a bouncing shell goes on off walls (ShellCtrl has already turned it).
/// </summary>
public class CreatHitSystem : ReactiveSystem<GameEntity>
{
    readonly GameContext gamectx;

    public CreatHitSystem(Contexts ctx) : base(ctx.game)
    {
        gamectx = ctx.game;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity shell in entities)
        {
            GameObject hitObject = shell.creatHit.hitObject;
            bool hitTank = hitObject != null && hitObject.layer == LayerCtrl.instance.TankLayer;
            if (hitTank)
            {
                CreatHit(shell);
                if (shell.hasThrough && shell.through.through)
                {
                    continue;
                }
            }
            else if (shell.hasElastic && shell.elastic.elastic)
            {
                continue;
            }
            else
            {
                CreatHit(shell);
            }
            shell.isDestroy = true;
        }
    }

    void CreatHit(GameEntity shell)
    {
        var hit = gamectx.CreateEntity();
        hit.AddID(shell.iD.ID);
        hit.AddName(shell.name.name);
        Vector3 vect = shell.position.position;
        vect.y = 0.1f;
        hit.AddPosition(vect);
        hit.AddAttackRange(shell.attackRange.attackRange);
        hit.AddHurtValue(shell.hurtValue.hurtValue);
        hit.AddShellType(shell.shellType.shelltype);
        if (shell.hasCrit)
        {
            hit.AddCrit(shell.crit.crit);
        }
        if (shell.shellType.shelltype == ShellTypeEnum.DaoDan)
        {
            hit.AddDaoDanAttack(shell.daoDanAttack.value);
            hit.AddDaoDan_AttackRangeComponet(shell.daoDan_AttackRangeComponet.value);
        }
        hit.isHit = true;
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasCreatHit && !entity.isDestroy;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Shell, GameMatcher.CreatHit));
    }
}
