/*
 * Pickup variant that acts when a tank-layer object with an entity enters its trigger: it writes
 * its propsModleType into the tank's HaveWhichPropType component and flies toward the tank. Only
 * the collider is disabled, so the pickup stays visible during the flight. The coroutine ends by
 * flagging the pickup's own entity for destruction.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;

public class PropModleBaseCtrl : MonoBehaviour
{
	public Collider mCollider;
	public Renderer mRenderer;
	public PropsModleType propsModleType;
	private IGroup<GameEntity> tankGroup;

	private Vector3 targetPos = Vector3.zero;
	private Vector3 screenPosition = Vector3.zero;
	void Start()
	{
	}

	void Update()
	{

	}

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
            other.gameObject.GetEntity().ReplaceHaveWhichPropType(propsModleType, true, BattlePropType.none);
            moveTank(other.gameObject.GetEntity());
		}
	}

	void moveTank(GameEntity tank)
	{
		mCollider.enabled = false;

		StartCoroutine(moveRotine(tank));
	}

	bool isInScreen(Vector3 position)
	{
		screenPosition = Camera.main.WorldToScreenPoint(position);
		return screenPosition.x > 0 && screenPosition.x < Screen.width && screenPosition.y > 0 && screenPosition.y < Screen.height;
	}

	IEnumerator moveRotine(GameEntity tank)
	{
		yield return null;
		while(!FPSCtrl.isFPS)
		{
			yield return null;
		}

		// This waits on hasPosition alone, with no isEnabled check on the tank.
		while(!tank.hasPosition)
		{
			yield return null;
		}

		// The height comes from the pickup; only the x and z of the target are refreshed inside
		// the loop.
		targetPos = tank.position.position;
		targetPos.y = transform.position.y;

		if(isInScreen(transform.position))
		{
			while(Vector3.Distance(transform.position,targetPos)> tank.scale.scale.x)
			{
				targetPos.x = tank.position.position.x;
				targetPos.z = tank.position.position.z;
				transform.position = Vector3.Lerp(transform.position,targetPos,0.15f*FPSCtrl.lerpValue);
				yield return null;
			}
		}

		// This is reached whether or not the pickup was on screen, so an off-screen pickup is
		// destroyed without moving.
		transform.GetEntity().isDestroy = true;
	}
}
