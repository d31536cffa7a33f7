/*
 * Drives an airdropped battle prop's visuals and its pickup. On enable it shows the crate renderer
 * and hides the prop renderer. One frame later it binds to the GameObject's entity, subscribes to
 * its component replacements and enables the collider; OnDisable drops the subscription and turns
 * everything off. When a tank enters, the prop's effect goes onto that tank's entity by
 * battlePropType, and the prop's own entity is then marked for destruction.
 */
using System.Collections;
using Entitas;
using UnityEngine;
using UnityEngine.UI;

public class BattleAirDropPropCtrl : MonoBehaviour
{
	GameEntity tankEntity; //碰到我的坦克
	public GameEntity myEntity;


	public BattlePropType battlePropType;


	public Collider mCollider;
	public Renderer mRenderer;
	public Renderer mAirDropRenderer;
	
	
	IGroup<GameEntity> tankGroup;
	IGroup<GameEntity> cameraGroup;
	void OnEnable()
	{
		tankGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank);
		cameraGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.Camera);
		// The collider stays off until the coroutine finds the entity, so no pickup can happen
		// before then.
		if (mRenderer.enabled)
		{
			mRenderer.enabled = false;
		}
		if (!mAirDropRenderer.enabled)
		{
			mAirDropRenderer.enabled = true;
		}
		StartCoroutine("waitAddListenerRotine");
	}
	void Update()
	{
	}

	void OnDisable()
	{
		// Falls back to the linked entity when the coroutine never assigned myEntity.
		if (myEntity == null)
		{
			myEntity = gameObject.GetEntity();
		}
		if (myEntity != null)
		{
			myEntity.OnComponentReplaced -= updateComponent;
		}
		if (mCollider.enabled)
		{
			mCollider.enabled = false;
		}
		if (mRenderer.enabled)
		{
			mRenderer.enabled = false;
		}
		if (mAirDropRenderer.enabled)
		{
			mAirDropRenderer.enabled = false;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Anything but an entity-backed object on the tank layer leaves the prop in place.
		if (other.gameObject.layer == LayerCtrl.instance.TankLayer && other.gameObject.HasEntity())
		{
			tankEntity = other.gameObject.GetEntity(); //坦克捡到了道具
		}
		else
		{
			return;
		}

		if (tankEntity != null)
		{
            if(battlePropType == BattlePropType.blood || battlePropType == BattlePropType.grass ||  battlePropType == BattlePropType.moreAttack ||  battlePropType == BattlePropType.petrifaction){
                // These four types are only recorded on the tank through HaveWhichPropType, with
                // model type none.
                tankEntity.ReplaceHaveWhichPropType(PropsModleType.none, false, battlePropType);

            }else  if(battlePropType == BattlePropType.bulletSpeed){//加速
                // Adds the prop entity's own shellSpeed to the tank's; a tank without ShellSpeed
                // gets nothing.
                if(tankEntity.hasShellSpeed){
				    tankEntity.ReplaceShellSpeed(tankEntity.shellSpeed.shellSpeed + gameObject.GetEntity().shellSpeed.shellSpeed);
                }

            }else if(battlePropType == BattlePropType.rebound){
                  // Rebound and through exclude each other: turning elastic on first switches an
                  // active through off.
                  if (tankEntity.hasThrough && tankEntity.through.through)
					{
						tankEntity.ReplaceThrough(false);
					}
					if (tankEntity.hasElastic)
					{
						tankEntity.ReplaceElastic(true);
					}
					else
					{
						tankEntity.AddElastic(true);
					}
            }else if(battlePropType == BattlePropType.throungh){//穿透
				if (tankEntity.hasElastic && tankEntity.elastic.elastic)
				{
					tankEntity.ReplaceElastic(false);
				}
				if (tankEntity.hasThrough)
				{
					tankEntity.ReplaceThrough(true);
				}
				else
				{
					tankEntity.AddThrough(true);
				}
            }else if(battlePropType == BattlePropType.shootRange){//射程
                if(tankEntity.hasShootRange){
				    tankEntity.ReplaceShootRange(tankEntity.shootRange.shootRange + gameObject.GetEntity().shootRange.shootRange);
                }
            }else if(battlePropType == BattlePropType.view){
                // Only the local player's pickup changes the view, writing the prop's view value
                // into each camera entity while keeping its current distance.
                if(tankEntity.iD.ID == MyInfoData.ID){
                    foreach (var t in cameraGroup.GetEntities())
                    {
                        t.ReplaceCameraDistance(t.cameraDistance.value,gameObject.GetEntity().battleView.view);
                    }
                }
            }
		}
	   // Runs for every tank pickup, including types with no branch, so the prop is used up either
	   // way.
	   gameObject.GetEntity().isDestroy = true;
	}

	IEnumerator waitAddListenerRotine()
	{
		// Waits one frame for the entity link; without one the routine ends without subscribing or
		// enabling the collider.
		yield return null;
		if (gameObject.HasEntity())
		{
			myEntity = gameObject.GetEntity();
			myEntity.OnComponentReplaced += updateComponent;
			if (!mCollider.enabled)
			{
				mCollider.enabled = true;
			}
		}
		else
		{
			yield return null;
		}
	}

	void updateComponent(IEntity entity, int index, IComponent previousComponent, IComponent newComponent)
	{
		// When index is 25, battleShowAirDrop picks the crate renderer if true and the prop
		// renderer if false. Other indices do nothing.
		if (index == 25)
		{
            if(myEntity.battleShowAirDrop.value){
                mRenderer.enabled = false;
			    mAirDropRenderer.enabled = true;
            }else{
                mRenderer.enabled = true;
			    mAirDropRenderer.enabled = false;

            }
		}
	}
}
