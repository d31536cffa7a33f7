/*
 * Links one tank GameObject to Entitas group events. Each handler fires for every tank, so it
 * checks the ID field and acts only on the matching entity. The matching entity drives this
 * object's CharacterController radius and enabled state, and the AIPath target and speed. Start
 * needs the entity already linked to the GameObject, because setAIInfo reads
 * gameObject.GetEntity() to keep or strip the pathfinding components. Wherever a speed is
 * assigned, a true TankDontMove value forces it to 0.
 */
using UnityEngine;
using Entitas;
/// <summary>
/// 坦克移动  
/// </summary>
public class TankCharacterCtrl : MonoBehaviour
{
    private IGroup<GameEntity> tanks;
    private IGroup<GameEntity> tankCharge;
    private IGroup<GameEntity> tankMoveSpeed;
    private IGroup<GameEntity> tankDontMove;
    private IGroup<GameEntity> tankNohealth;
    /// <summary>
    /// Must equal the linked entity's iD.ID, or every handler ignores this tank.
    /// </summary>
    public int ID;
    /// <summary>
    /// Base collision radius at scale 1, multiplied by the entity's x scale in setRadius.
    /// </summary>
    public float radius;
    public CharacterController characterCtrl;
    public Transform targetT;
    public AIPath aiPath;
    private IGroup<GameEntity> aiTanks;
    void Start()
    {
        // Groups come from the shared game context and are not owned by this object, hence the
        // explicit unsubscription in OnDestroy.
        tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Scale));
        tanks.OnEntityUpdated += setRadius;

        aiTanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.AI, GameMatcher.AIActionType, GameMatcher.AITarget));
        aiTanks.OnEntityUpdated += aiAction;

        tankCharge = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ChargeEffect));
        tankCharge.OnEntityAdded += tankAddCharge;
        tankCharge.OnEntityRemoved += tankRemoveCharge;

        tankMoveSpeed = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoveSpeed));
        // Only OnEntityAdded is handled, so a later MoveSpeed replace reaches aiPath only when
        // another handler here fires.
        tankMoveSpeed.OnEntityAdded += setMoveSpeed;

        tankDontMove = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.TankDontMove));
        tankDontMove.OnEntityUpdated += tankUpdateDontMove;

        tankNohealth = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth));
        tankNohealth.OnEntityUpdated += TankNohealth_Update;
        // Runs after the subscriptions. On non-AI tanks aiPath stays unset, which is why the speed
        // handlers check isAI; aiAction's group already requires AI.
        setAIInfo();
    }


    void Update()
    {
    }
    private void OnDestroy()
    {
        tanks.OnEntityUpdated -= setRadius;
        aiTanks.OnEntityUpdated -= aiAction;
        tankCharge.OnEntityAdded -= tankAddCharge;
        tankCharge.OnEntityRemoved -= tankRemoveCharge;
        tankMoveSpeed.OnEntityAdded -= setMoveSpeed;
        tankDontMove.OnEntityUpdated -= tankUpdateDontMove;
        tankNohealth.OnEntityUpdated -= TankNohealth_Update;
    }
    /// <summary>
    /// 改变碰撞盒检测
    /// </summary>
    /// <param name="group"></param>
    /// <param name="entity"></param>
    /// <param name="index"></param>
    /// <param name="previousComponent"></param>
    /// <param name="newComponent"></param>
    private void setRadius(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        // For example, scale.x 1.5 with radius 0.5 gives a controller radius of 0.75. Only x is
        // read, so scaling is assumed uniform.
        if (entity.iD.ID == ID)
        {
            characterCtrl.radius = entity.scale.scale.x * radius;
        }
    }
    /// <summary>
    /// 设置加速信息 
    /// </summary>
    /// <param name="group"></param>
    /// <param name="entity"></param>
    /// <param name="index"></param>
    /// <param name="component"></param>
    private void setMoveSpeed(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == ID && entity.isAI)
        {
            // Reads tankDontMove directly, so the entity must already have that component when it
            // gains MoveSpeed.
            if (!entity.tankDontMove.value)
            {
                aiPath.speed = entity.moveSpeed.speed;
            }
            else
            {
                aiPath.speed = 0;
            }
        }
    }
    /// <summary>
    /// 设置AI行动 
    /// </summary>
    private void setAIInfo()
    {
        if (gameObject.GetEntity().isAI)
        {
            aiPath = GetComponent<AIPath>();
        }
        else
        {
            // Non-AI tanks lose AIPath and Seeker; Destroy takes effect at the end of the frame.
            Destroy(GetComponent<AIPath>());
            Destroy(GetComponent<Seeker>());
        }
    }

    private void aiAction(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == ID)
        {
            // Every branch except useSkill points the path at the entity's target transform. The
            // movement branches share the rule that TankDontMove gives speed 0 and otherwise
            // moveSpeed applies.
            if (entity.aIActionType.actionType == AIActionType.escape)
            {
                //逃跑
                aiPath.target = entity.aITarget.targetT;
                if (!entity.tankDontMove.value)
                {
                    aiPath.speed = entity.moveSpeed.speed;
                }
                else
                {
                    aiPath.speed = 0;
                }
            }
            else if (entity.aIActionType.actionType == AIActionType.findBlood)
            {
                //找血
                aiPath.target = entity.aITarget.targetT;
                if (!entity.tankDontMove.value)
                {
                    aiPath.speed = entity.moveSpeed.speed;
                }
                else
                {
                    aiPath.speed = 0;
                }
            }
            else if (entity.aIActionType.actionType == AIActionType.findExp)
            {
                //找经验
                aiPath.target = entity.aITarget.targetT;
                if (!entity.tankDontMove.value)
                {
                    aiPath.speed = entity.moveSpeed.speed;
                }
                else
                {
                    aiPath.speed = 0;
                }
            }
            else if (entity.aIActionType.actionType == AIActionType.followAttack)
            {
                //追击
                aiPath.target = entity.aITarget.targetT;
                Vector3 tankpos = transform.position;
                // Distance is measured on the ground plane with y ignored. Tank at (0,5,0) and
                // target at (3,0,4) gives 5, which is more than 4, so the tank keeps chasing.
                if (Vector3.Distance(new Vector3(tankpos.x, 0, transform.position.z), new Vector3(entity.aITarget.targetT.position.x, 0, entity.aITarget.targetT.position.z)) <= 4)
                {    //附近停止移动
                    aiPath.speed = 0;
                }
                else
                {
                    if (!entity.tankDontMove.value)
                    {
                        aiPath.speed = entity.moveSpeed.speed;
                    }
                    else
                    {
                        aiPath.speed = 0;
                    }
                }
            }
            else if (entity.aIActionType.actionType == AIActionType.useSkill)
            {//使用技能
            }
            else if (entity.aIActionType.actionType == AIActionType.gotoRandomPosition)
            {//移动到随机位置
                aiPath.target = entity.aITarget.targetT;
                if (!entity.tankDontMove.value)
                {
                    aiPath.speed = entity.moveSpeed.speed;
                }
                else
                {
                    aiPath.speed = 0;
                }
            }
        }
    }
    /// <summary>
    /// 坦克添加了蓄力
    /// </summary>
    /// <param name="group"></param>
    /// <param name="entity"></param>
    /// <param name="index"></param>
    /// <param name="component"></param>
    public void tankAddCharge(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == ID && entity.isAI)
        {
            // Clearing the target leaves AIPath with nothing to follow during the charge, even
            // though the speed is still assigned.
            aiPath.target = null;
            if (!entity.tankDontMove.value)
            {
                aiPath.speed = entity.moveSpeed.speed;
            }
            else
            {
                aiPath.speed = 0;
            }
        }
    }
    /// <summary>
    /// 坦克释放了蓄力
    /// </summary>
    /// <param name="group"></param>
    /// <param name="entity"></param>
    /// <param name="index"></param>
    /// <param name="component"></param>
    public void tankRemoveCharge(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == ID && entity.isAI)
        {
            // Moves the entity's shared target transform onto the tank itself, so the restored
            // path starts with the tank already at its goal.
            entity.aITarget.targetT.position = transform.position;
            aiPath.target = entity.aITarget.targetT;
            if (!entity.tankDontMove.value)
            {
                aiPath.speed = entity.moveSpeed.speed;
            }
            else
            {
                aiPath.speed = 0;
            }
        }
    }
    public void tankUpdateDontMove(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component, IComponent component1)
    {
        if (entity.iD.ID == ID && entity.isAI)
        {
            // Runs when TankDontMove is replaced, which is how the spike trap's reset to false
            // restores movement.
            if (entity.tankDontMove.value)
            {
                aiPath.speed = 0;
            }
            else
            {
                aiPath.speed = entity.moveSpeed.speed;
            }
        }
    }
	private void TankNohealth_Update(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
	{
		if(entity.iD.ID==ID)
		{
            // The controller is switched through both the inspector field and the entity's
            // GameObject lookup, so both references follow the noHealth flag.
            if (entity.noHealth.noHealth)
            {
                characterCtrl.enabled = false;
                entity.gameObject.gameObject.GetComponent<CharacterController>().enabled = false;
            }
            else
            {
                characterCtrl.enabled = true;
                entity.gameObject.gameObject.GetComponent<CharacterController>().enabled = true;
            }
		}
	}
    
}
