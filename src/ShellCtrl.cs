/*
 * Keeps a shell's GameObject in step with its entity and turns physical collisions into entity
 * changes. While enabled, it listens for updates on shell entities that have a position and
 * rotation and copies them to the transform when the update is its own. The trail is cleared on
 * enable and on disable. A collision records the hit object in CreatHit, after pulling the shell
 * back from a tank or reflecting an elastic shell off scenery.
 */
using Entitas;
using UnityEngine;

public class ShellCtrl : MonoBehaviour
{
	public TrailRenderer trailRenderer;
	private float radius;
	private GameEntity entity;
	private float hurtValue;
	private float daodanHurtValue;
	private GameContext ctx;
	private IGroup<GameEntity> shells;

	void Awake()
	{
		ctx = Contexts.sharedInstance.game;
	}
	void Start()
	{

	}

	void Update()
	{

	}

	void OnEnable()
	{
		shells = ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Shell,GameMatcher.Position,GameMatcher.Rotation));
		shells.OnEntityUpdated += move;
		if(trailRenderer!=null && !trailRenderer.enabled)
		{
			trailRenderer.Clear();
			trailRenderer.enabled =true;
		}
	}

	void OnDisable()
	{
		shells.OnEntityUpdated -= move;
		if(trailRenderer!=null && trailRenderer.enabled)
		{
			trailRenderer.enabled =false;
			trailRenderer.Clear();
		}
	}

    void move(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // The group fires for every shell, so updates for other shells are skipped here.
        if(entity == gameObject.GetEntity())
        {
            transform.position = gameObject.GetEntity().position.position;
            transform.rotation = gameObject.GetEntity().rotation.rotation;
        }
    }

	void OnCollisionEnter(Collision col)
	{
		entity = gameObject.GetEntity();

        ContactPoint contact = col.contacts[0];
        Vector3 pos = contact.point;

        if (col.gameObject.layer == LayerCtrl.instance.TankLayer)
        {
            // A tank whose entity ID equals the shell's is ignored entirely, with no CreatHit
            // recorded.
            if (entity.hasID && entity.iD.ID == col.gameObject.GetEntity().iD.ID)
            {
                return;
            }

            if (entity.hasPosition)
            {
                // The shell is placed 0.1 units back along its forward direction from the contact
                // point.
                entity.ReplacePosition(pos - transform.forward * 0.1f);
            }
        }
        if (col.gameObject.layer == LayerCtrl.instance.SceneLayer)
        {
            if (entity.hasElastic && entity.elastic.elastic)
            {
                //m_transform 角色朝向向量
                Vector3 v3Face = transform.forward;

                //接触点 根据角色朝向方向和戳到墙面的法线计算反射后朝向
                Vector3 v3Reflect = Vector3.Reflect(v3Face, contact.normal);

                //反射后朝向 保存--不包含Y轴
                Vector3 v3Son = new Vector3(v3Reflect.x, 0, v3Reflect.z);

                //反射后朝向 赋值到角色
                entity.ReplaceRotation(Quaternion.LookRotation(v3Son.normalized));
            }
        }

        if (entity == null)
        {
            return;
        }

		// Entitas Add throws when the component is already present, so a repeat hit replaces it
		// instead.
		if(!entity.hasCreatHit)
		{
			entity.AddCreatHit(col.gameObject);
		}
		else
		{
			entity.ReplaceCreatHit(col.gameObject);
		}

	}
}
