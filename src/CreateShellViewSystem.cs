using System.Collections.Generic;
using Entitas;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// 创建炮弹: spawns each shell's Prefab (e.g. "PaoDanShell") from pool "p" at the shell's position
/// and rotation and links it both ways to the entity; CleanGameObjectSystem despawns it.
/// </summary>
public class CreateShellViewSystem : ReactiveSystem<GameEntity>
{
    public CreateShellViewSystem(Contexts ctx) : base(ctx.game)
    {
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            Transform shell = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(entity.prefab.prefabName), entity.position.position, entity.rotation.rotation);
            shell.gameObject.LinkEntity(entity);
            entity.ReplaceGameObject(shell.gameObject);
        }
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.isShell && entity.hasPrefab && !entity.hasGameObject && !entity.isDestroy;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Shell, GameMatcher.Prefab, GameMatcher.Position, GameMatcher.Rotation));
    }
}
