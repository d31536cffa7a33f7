/*
 * Pickup behaviour that reacts when a tank, or a magnet tied to a tank, enters its trigger. A
 * direct tank hit creates a collision entity for the pickup and the tank, hides the pickup's
 * renderer and disables its collider. A magnet hit finds the tank by ID in the tank group and does
 * the same but leaves the pickup visible. A coroutine then flies the pickup toward the tank and
 * finally flags its own entity for destruction.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class PropBaseCtrl : MonoBehaviour
{
	public Collider mCollider;
	public Renderer mRenderer;
	private IGroup<GameEntity> tankGroup;
	private GameEntity tankEntity;

	private Vector3 targetPos = Vector3.zero;
	private Vector3 screenPosition = Vector3.zero;
	void Start()
	{

	}

	void Update()
	{

	}

	/// <summary>
	/// Re-enabling restores the collider and renderer that moveTank switches off.
	/// </summary>
	void OnEnable()
	{
		tankGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank);
		
		if(!mCollider.enabled)
			mCollider.enabled = true;
		if(!mRenderer.enabled)
			mRenderer.enabled = true;
	}

	void OnDisable()
	{
		tankGroup = null;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.HasEntity() && other.gameObject.layer == LayerCtrl.instance.TankLayer)
		{
			Contexts.sharedInstance.game.CreateEntity().AddCollision(gameObject.GetEntity(),other.gameObject.GetEntity());
			moveTank(other.gameObject.GetEntity());

		}
		else if(other.gameObject.HasEntity() && other.gameObject.layer == LayerCtrl.instance.MagnetLayer)
		{
			// The magnet's entity ID is matched against the tank entities; with no match nothing
			// happens.
			tankEntity = findEntity(other.gameObject.GetEntity().iD.ID);
			if(tankEntity != null)
			{
				Contexts.sharedInstance.game.CreateEntity().AddCollision(gameObject.GetEntity(),tankEntity);
				moveTank(tankEntity,true);
			}

		}
	}

	GameEntity findEntity(int id)
	{
		foreach(GameEntity entity in tankGroup.GetEntities())
		{
			if(entity.iD.ID == id)
			{
				return entity;
			}
		}
		return null;
	}

	void moveTank(GameEntity tank,bool magnetType = false)
	{
		if(!magnetType)
		{
			mRenderer.enabled = false;
		}
		// Disabling the collider keeps a second trigger from creating another collision entity for
		// the same pickup.
		mCollider.enabled = false;

		StartCoroutine(moveTankRotine(tank));
	}

	bool isInScreen(Vector3 position)
	{
		screenPosition = Camera.main.WorldToScreenPoint(position);
		return screenPosition.x > 0 && screenPosition.x < Screen.width && screenPosition.y > 0 && screenPosition.y < Screen.height;
	}

	IEnumerator moveTankRotine(GameEntity tank)
	{
		yield return null;
		while(!FPSCtrl.isFPS)
		{
			yield return null;
		}

		while(tank.isEnabled && !tank.hasPosition)
		{
			yield return null;
		}

		// Off-screen pickups skip the flight and are destroyed immediately, as are those whose
		// tank is gone (a replay or the way home destroys it).
		if(tank.isEnabled && isInScreen(transform.position))
		{
			targetPos = tank.position.position;
			// Holding targetPos.y at the pickup's own height makes the distance test below
			// horizontal only.
			targetPos.y = transform.position.y;
			while(tank.isEnabled && Vector3.Distance(transform.position,targetPos)> tank.scale.scale.x)
			{
				targetPos.x = tank.position.position.x;
				targetPos.z = tank.position.position.z;
                // Each frame covers 0.15 times lerpValue of the remaining gap. With lerpValue 1, a
                // 10-unit gap becomes 8.5, then 7.225, and the flight stops once the gap is within
                // the tank's x scale.
                transform.position = Vector3.Lerp(transform.position, targetPos, 0.15f*FPSCtrl.lerpValue);

				yield return null;
			}
		}

		// On the way home every entity, this pickup's too, is destroyed already.
		if(gameObject.HasEntity())
			transform.GetEntity().isDestroy = true;
	}
}
