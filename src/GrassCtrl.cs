/*
 * Makes a grass patch mark the tanks inside it and fade for the local player. Trigger callbacks
 * write this patch's id into a tank's InGrass component, or 0 on exit. Listeners on Entitas group
 * updates react to those writes: updateGrass switches the material's _value between faded and
 * opaque, and in grass mode updateCollider moves the collider center to targetPos. OnEnable
 * subscribes and OnDisable unsubscribes, restoring the collider each time.
 */
using UnityEngine;
using Entitas;

public class GrassCtrl : MonoBehaviour {

    IGroup<GameEntity> grassGroup;
    public int id;
    public BoxCollider boxCollider;
    public bool isGrassModle;
	public Renderer mRand;
    public Vector3 colliderCenter = Vector3.zero;
    public Vector3 targetPos = Vector3.zero;
    public void SetId(int id) {
		this.id = id;
	}
	

    void updateCollider(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {

        // Moves the collider only when a matching grass entity's holdOnTime drops below 5.
        if (isGrassModle && gameObject.HasEntity() && entity.inGrass.id == id && entity.holdOnTime.value<5)
        {
            boxCollider.center = targetPos;
        }
    }

    void updateGrass(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (mRand == null)
        {
            return;
        }

        // Only the local player's tank affects the look; 0.45 while it is inside this patch, 1
        // otherwise, and 0 always means no patch.
        if (entity.hasID && entity.iD.ID == MyInfoData.ID)
        {
            if (entity.inGrass.id != 0 && entity.inGrass.id == id)
            {
                mRand.material.SetFloat("_value", 0.45f);
            }
            else
            {
                mRand.material.SetFloat("_value", 1f);
            }
        }
    }

	void OnEnable()
	{
        if (isGrassModle)
        {
            boxCollider.enabled = true;
            if (boxCollider.center != colliderCenter)
            {
                boxCollider.center = colliderCenter;
            }
        }

        grassGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.GrassP, GameMatcher.GameObject, GameMatcher.HoldOnTime));
        grassGroup.OnEntityUpdated += updateCollider;

        // Entitas returns the same cached group for an equal matcher, so OnDisable's GetGroup
        // removes the handler from this same group.
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.InGrass)).OnEntityUpdated += updateGrass;

    }



	void OnDisable()
	{
        grassGroup.OnEntityUpdated -= updateCollider;

        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.InGrass)).OnEntityUpdated -= updateGrass;

        if (isGrassModle)
        {
            boxCollider.enabled = false;
            boxCollider.center = colliderCenter;
        }
    }


	void OnTriggerEnter(Collider col)
	{
        if (col.gameObject.layer == LayerCtrl.instance.TankLayer)
        {//坦克
            if (col.gameObject.GetEntity() != null && col.gameObject.GetEntity().hasInGrass)
            {
                col.gameObject.GetEntity().ReplaceInGrass(id);
            }
        }
	}

	void OnTriggerExit(Collider col)
	{
        if (col.gameObject.layer == LayerCtrl.instance.TankLayer)
        {//坦克
            if (col.gameObject.GetEntity() != null && col.gameObject.GetEntity().hasInGrass)
            {
                // Clears InGrass when leaving this patch, even if the tank is still inside another
                // one.
                col.gameObject.GetEntity().ReplaceInGrass( 0);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {

        if (col.gameObject.layer == LayerCtrl.instance.TankLayer)   //坦克
        {
            // Restores this id each physics step after a neighboring patch's exit cleared it, and
            // writes only on a mismatch to avoid repeated update events.
            if (col.gameObject.GetEntity() != null && col.gameObject.GetEntity().hasInGrass && col.gameObject.GetEntity().inGrass.id != id)
            {
                col.gameObject.GetEntity().ReplaceInGrass( id);
            }
        }
    }

}
