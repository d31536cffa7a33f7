/*
 * Makes the camera follow the local player's tank using Entitas group events. The first time that
 * tank appears, a three-second tween carries the camera above it. After that, camera-entity
 * position updates set TargetPos to the entity position plus the offset dis, and Update eases the
 * transform toward TargetPos each frame. Distance updates push TargetPos along the tank-to-camera
 * direction, skill updates raise dis according to the player's level, and charging the local tank
 * shakes the camera's first child. Start subscribes each handler and OnDestroy removes them.
 */
using Entitas;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CameraCtrl: MonoBehaviour {
	/// <summary>
	/// Offset added to the camera entity's position by move; upSkillmoveY raises its height.
	/// </summary>
	Vector3 dis=new Vector3 (0,15,-9);
    Vector3 startPos = new Vector3(0, 90, -60);
    public static Vector3 upSkillMove = Vector3.zero;
    private IGroup<GameEntity> tanks;
	Vector3 v=Vector3.zero;
    Vector3 pos = Vector3.zero;
	bool isCameraMoveInit = false;
    bool isGuid = false;
    private int playerTanklevel;
    /// <summary>
    /// Unit vector from the tank to the camera, captured once in addPosition; zoom updates move
    /// TargetPos along it.
    /// </summary>
    Vector3 moveYDirection = Vector3.zero;
    Vector3 TargetPos;
    public float value;
    // Use this for initialization
    void Start () {
        // Static, so it keeps its value across instances; Start sets it back to zero.
        upSkillMove = Vector3.zero;
        if (!GlobalPersistanceData.isGuidance) {
            transform.position = startPos; 
        }

        // TargetPos starts at the current position, so Update does not move the camera before an
        // event sets a target.
        TargetPos= transform.position;
		tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.Position));
		Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Position)).OnEntityAdded+=addPosition;
		//移动,位置变化监听
		Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf (GameMatcher.Camera, GameMatcher.Position)).OnEntityUpdated+=move;
        //视野拉近拉远移动监听
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Camera, GameMatcher.CameraDistance)).OnEntityUpdated +=moveY;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Camera, GameMatcher.CameraPositionChangeValue)).OnEntityUpdated += upSkillmoveY;
        //摇晃
        Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.Charging)).OnEntityAdded+=ShakeCamera;
        //设置视角
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level, GameMatcher.ID)).OnEntityUpdated += UpLevel;
	}

    void Update() {
        // While the intro tween runs, or in guidance mode, Update does no easing of its own.
        if (isCameraMoveInit || GlobalPersistanceData.isGuidance)
        {
            if (isCameraMoveInit)
            {
                var entitys = tanks.GetEntities();
                foreach (GameEntity e in entitys)
                {
                    // Replacing each tank's position with its own value fires the group's update
                    // events, so position listeners run again every frame of the intro.
                    e.ReplacePosition(e.position.position);
                }
            }
            else {
                // In guidance mode with no intro running, this flag makes addPosition ignore every
                // tank from then on.
                isGuid = true;
            }
            return;
        }
        if (transform.position != TargetPos)
        {
            // Each frame moves 10% of the remaining distance, scaled by FPSCtrl.lerpValue, then
            // snaps once within 0.01 so the inequality above stops holding.
            if (Vector3.Distance(transform.position, TargetPos) > 0.01f)
            {
                var entitys = tanks.GetEntities();
                foreach (GameEntity e in entitys)
                {
                    // While easing, only the tank with ID 1 has its position re-replaced.
                    if (e.iD.ID == 1)
                    {
                        e.ReplacePosition(e.position.position);
                    }
                }
                transform.position = Vector3.Lerp(transform.position, TargetPos, 0.1f* FPSCtrl.lerpValue);
                
            }
            else {
                transform.position = TargetPos;
            }
        }
    }

    void LateUpdate()
    {
    }

    void OnDestroy(){
		Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Position)).OnEntityAdded -=addPosition;
		Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf (GameMatcher.Camera, GameMatcher.Position)).OnEntityUpdated -=move;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Camera, GameMatcher.CameraDistance)).OnEntityUpdated -= moveY;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Camera, GameMatcher.CameraPositionChangeValue)).OnEntityUpdated -= upSkillmoveY;
        Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.Charging)).OnEntityAdded-=ShakeCamera;
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level, GameMatcher.ID)).OnEntityUpdated -= UpLevel;
	}
	/// <summary>
	/// Editor context-menu helpers that attach or detach addPosition by hand.
	/// </summary>
	[ContextMenu("添加委托")]
	void AddDelegate(){
		Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Position)).OnEntityAdded+=addPosition;
	}
	[ContextMenu("移除委托")]
	void RemoveAddDelegate(){
		Contexts.sharedInstance.game.GetGroup (GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.Position)).OnEntityAdded-=addPosition;
	}


	//玩家移动
	void addPosition(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component){
        if (isGuid) {
            return;
        }
        //否，添加移动响应
        if (entity.iD.ID==MyInfoData.ID){
            v = resetCameraPosition(entity.position.position);
            // Taken from the camera's position before the tween, and left unchanged afterwards for
            // later zoom updates.
            moveYDirection = transform.position - entity.position.position;
            moveYDirection = moveYDirection.normalized;
            v -= entity.position.position;
            TargetPos=entity.position.position+new Vector3 (0, 15, -9);
            Tween tween =transform.DOLocalMove (TargetPos, 3);
            isCameraMoveInit = true;
            tween.OnComplete (()=>{
                isCameraMoveInit = false;
            });
            tween.SetEase (Ease.OutSine);
            // The handler removes itself once the local tank is found, so the intro runs once;
            // tanks added earlier are skipped without unsubscribing.
            Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Position)).OnEntityAdded -= addPosition;
        }
	}


    //摇晃
    void ShakeCamera(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if(entity.iD.ID==MyInfoData.ID){
			// Shakes the first child rather than the root, leaving the root's eased position
			// untouched; on completion the child returns to its local origin.
			transform.GetChild(0).DOShakePosition (1, new Vector3 (0.15f, 0.15f,0.15f),25).OnComplete(ShakeCameraComplete);
        }
    }


    void ShakeCameraComplete()
    {
		transform.GetChild(0).localPosition = Vector3.zero;
    }


    //位置变更
    void move(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
		// Only sets the target; Update does the easing.
		TargetPos=entity.position.position + dis;
    }

    void moveY(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
        // Moves TargetPos along moveYDirection by the gap between the requested height and the
        // current target height. With a target y of 15 and value plus extraValue of 20 the step is
        // 5 units along the direction, so y rises by 5 times the direction's y component.
        TargetPos+= moveYDirection* (entity.cameraDistance.value + entity.cameraDistance.extraValue - TargetPos.y);
        
    }

    void upSkillmoveY(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
        // At level 1 the offset returns to its starting value. At higher levels each update adds
        // 1.15 while y is below 23, so from 15 it stops at 23.05 after seven raises. The new
        // offset takes effect on the next move event.
        if (playerTanklevel == 1){
               dis = new Vector3(0, 15, -9);
        } else {
            if (dis.y < 23) {
                dis += Vector3.up * 1.15f;
            }
        }
    }

    void UpLevel(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
        if (entity.iD.ID == MyInfoData.ID){
            // Cached for upSkillmoveY; only the local player's level is tracked.
            playerTanklevel = entity.level.Level;
        }
    }

    /// <summary>
    /// Editor helper that shifts TargetPos along moveYDirection by value.
    /// </summary>
    [ContextMenu("测试下")]
    public void setTargetPos() {
        TargetPos+=moveYDirection*value;
    }

    Vector3 resetCameraPosition(Vector3 tankPosition) {
		var worldPos=Vector3.zero;
        Vector3 screenPos=Vector3.zero;
        // An orthographic camera casts from its own projected position, a perspective one from the
        // screen centre.
        if (Camera.main.orthographic==true){
            worldPos= Camera.main.transform.position;
			screenPos= Camera.main.WorldToScreenPoint(worldPos);
        }else{
            screenPos = new Vector3 (Screen.width / 2, Screen.height / 2, 0);
        }
        var hit= Physics.RaycastAll(Camera.main.ScreenPointToRay(screenPos));
		var postion=Vector3.zero;
        if (hit.Length > 0){
			foreach (RaycastHit h in hit){
                // Takes the first returned hit at or below height 0.001 that is not exactly the
                // tank's position; if none matches, the result is the tank position itself.
                if (h.point.y <= 0.001f&& tankPosition!= h.point){
                    postion = h.point;
                    break;
                }
            }
        }
        // Vector from the chosen ground point to the tank.
        return tankPosition - postion;
    }
}
