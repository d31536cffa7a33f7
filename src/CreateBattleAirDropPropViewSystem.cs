/*
 * Gives each air-drop prop entity its visible object. The nine prefabs are loaded from Resources
 * by name once, in the constructor. Execute spawns the prefab matching the entity's BattlePropType
 * from pool "p" at its position with identity rotation. It then links the object to the entity and
 * stores it in the GameObject component. Entities are collected once they have a prop type, a
 * position and the air-drop flag, all of which BattleSystem gives each drop it creates.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;


public class CreateBattleAirDropPropViewSystem : ReactiveSystem<GameEntity>
{
    /// <summary>
    /// One prefab per prop kind; each is null if its Resources path does not load.
    /// </summary>
    GameObject throunghGo;
    GameObject reboundGo;
    GameObject viewGo;
    GameObject shootRangeGo;
    GameObject bulletSpeedGo;
    GameObject grassGo;
    GameObject bloodGo;
    GameObject moreAttackGo;
    /// <summary>
    /// Transform of the most recently spawned object, reassigned by whichever branch matches.
    /// </summary>
    Transform t;
    GameObject petrifactionGo;
    public CreateBattleAirDropPropViewSystem(Contexts ctx) : base(ctx.game)
    {
        throunghGo = Resources.Load<GameObject>("Throungh");
        reboundGo = Resources.Load<GameObject>("Rebound");
        viewGo = Resources.Load<GameObject>("View");
        shootRangeGo = Resources.Load<GameObject>("ShootRange");
        bulletSpeedGo = Resources.Load<GameObject>("BulletSpeed");
        grassGo = Resources.Load<GameObject>("GrassBattle");
        bloodGo = Resources.Load<GameObject>("BloodBattle");
        moreAttackGo = Resources.Load<GameObject>("MoreAttackBatlle");
        petrifactionGo = Resources.Load<GameObject>("Petrifaction");
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (var entity in entities)
        {
            // Kinds are tested in turn, each mapped to the prefab loaded for it in the
            // constructor.
            if (entity.battlePropType.value == BattlePropType.throungh)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(throunghGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.rebound)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(reboundGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.view)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(viewGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.shootRange)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(shootRangeGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.bulletSpeed)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(bulletSpeedGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.grass)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(grassGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.blood)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(bloodGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.moreAttack)
            {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(moreAttackGo, entity.position.position, Quaternion.identity);
            }
            else if (entity.battlePropType.value == BattlePropType.petrifaction) {
                t = PathologicalGames.PoolManager.Pools["p"].Spawn(petrifactionGo, entity.position.position, Quaternion.identity);
            }
            // Linking lets code holding the object reach the entity through GetEntity. Storing it
            // in GameObject is what CleanGameObjectSystem later destroys or despawns once the
            // entity is flagged Destroy.
            t.gameObject.LinkEntity(entity);
            entity.ReplaceGameObject(t.gameObject);
        }
    }

    /// <summary>
    /// Accepts every collected entity; the trigger already demands all three components.
    /// </summary>
    protected override bool Filter(GameEntity entity)
    {
        return true;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.BattlePropType, GameMatcher.Position, GameMatcher.BattleAirdrop));
    }
}
