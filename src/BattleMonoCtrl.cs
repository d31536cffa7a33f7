/*
 * Draws the battle zone through material properties on this object's renderer. It listens to
 * entities holding both Battle and BattleValue. The first one added with already set gives the
 * safe center, and later replacements set the safe circle from the target values and the kill
 * circle from the current ones. Two frames after Awake both circles go back to the origin with
 * range 600, and the battle UI is reset if it exists.
 */
using System.Collections;
using Entitas;
using UnityEngine;

public class BattleMonoCtrl : MonoBehaviour
{
	public static BattleMonoCtrl instance;

	private Renderer mRenderer;

	private Material mMat;

	private Projector _projector;
	private IGroup<GameEntity> battleGroup;

	void Awake()
	{
        instance = this;
		mRenderer = transform.GetComponent<Renderer>();
		// Renderer.material gives this renderer its own material instance, so the writes below
		// change only this object.
		mMat = mRenderer.material;
        battleGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Battle,GameMatcher.BattleValue));
        battleGroup.OnEntityAdded += addSafeArea;
       battleGroup.OnEntityUpdated += updateSafeArea;
		resetMat();
	}
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnDestroy()
	{
        battleGroup.OnEntityUpdated -= updateSafeArea;
		instance = null;
	}

    void addSafeArea(IGroup<GameEntity> group, GameEntity entity, int index,
                                   IComponent component){
                                       if(entity.battleValue.already){
                                            Vector4 pointTemp = Vector4.zero;
                                            pointTemp.x = entity.battleValue.willPoint.x;
                                            pointTemp.y = entity.battleValue.willPoint.y;
                                            pointTemp.z = entity.battleValue.willPoint.z;
                                            mMat.SetVector("_SafeCenter", pointTemp);
                                            // Unsubscribes after the first ready entity, so later
                                            // additions no longer move the safe center. Entities
                                            // added while not ready leave the handler attached.
                                            battleGroup.OnEntityAdded -= addSafeArea;
                                       }
                                   }


	void updateSafeArea(IGroup<GameEntity> group, GameEntity entity, int index,
	                                   IComponent previousComponent,
	                                   IComponent newComponent)
	{
		if (entity.battleValue.already)
		{
            
			Vector4 pointTemp = Vector4.zero;
			pointTemp.x = entity.battleValue.willPoint.x;
			pointTemp.y = entity.battleValue.willPoint.y;
			pointTemp.z = entity.battleValue.willPoint.z;
			mMat.SetVector("_SafeCenter", pointTemp);
			mMat.SetFloat("_SafeRange", entity.battleValue.willLength);

            // Reuses the same vector for the kill circle; w stays zero in both.
            pointTemp.x = entity.battleValue.point.x;
			pointTemp.y = entity.battleValue.point.y;
			pointTemp.z = entity.battleValue.point.z;
			mMat.SetVector("_KillCenter", pointTemp);
			mMat.SetFloat("_KillRange", entity.battleValue.length);
        
		}
	}

	public void resetMat()
	{
		StartCoroutine("waitReset");
	}

	IEnumerator waitReset()
	{
		// Defaults are written two frames after the call; BattleUICtrl is skipped when its
		// instance is not set.
		yield return null;
		yield return null;
		{
            Vector4 point = Vector4.zero;
            mMat.SetVector("_SafeCenter", point);
            mMat.SetFloat("_SafeRange", 600);

            mMat.SetVector("_KillCenter", point);
            mMat.SetFloat("_KillRange", 600);
            if (BattleUICtrl.instance != null)
            {
                BattleUICtrl.instance.Reset();
            }
        }
	}
}
