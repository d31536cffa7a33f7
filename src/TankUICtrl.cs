/*
 * Creates and places screen-space health bars and name labels over every tank entity, plus a bag
 * panel over the local player's tank. Entitas group events drive it: when a tank with ID and
 * Position joins the group, AddUI creates its UI once per ID, and then UpdateUIPos places it. The
 * UI is kept in static dictionaries keyed by entity ID. Each position projects the tank's world
 * position through the main camera and adds a vertical offset scaled by screen height over 720.
 * The timing event sets isTiming, which stops show from restoring the canvas. OnDestroy
 * unsubscribes the handlers, clears the dictionaries and stops coroutines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using Entitas;
//血条头顶随坦克移动
public class TankUICtrl : MonoBehaviour {

    /// <summary>
    /// Set while a timing phase runs, so that show leaves the canvas hidden until TimingEvent
    /// receives End.
    /// </summary>
    private bool isTiming = false;
	public GameObject TankUIPrefab;
	public GameObject TankNamePrefab;
	public RectTransform BagPanel;
	public RectTransform HealthRect;
    public RectTransform NameRect;
    /// <summary>
    /// Static, so every instance shares these maps of entity ID to UI rect; OnDestroy and clear
    /// empty them.
    /// </summary>
    public static Dictionary<int, RectTransform> HealthDic = new Dictionary<int, RectTransform>();
	public static Dictionary<int, RectTransform> NameDic = new Dictionary<int, RectTransform>();
	GameContext gamectx;
	IGroup<GameEntity> tanks;
	GameEntity mytank;
	private void Awake(){
        GameEvent.eventTimming.AddListener(TimingEvent);
		gamectx = Contexts.sharedInstance.game;
		// AddUI is subscribed before UpdateUIPos, and multicast delegates run in the order added,
		// so a new tank's UI exists before the code tries to place it.
		tanks = gamectx.GetGroup(GameMatcher.AllOf (GameMatcher.Tank, GameMatcher.ID,GameMatcher.Position));
		tanks.OnEntityAdded += AddUI;
		tanks.OnEntityAdded += UpdateUIPos;
		gamectx.GetGroup(GameMatcher.AllOf (GameMatcher.Tank,GameMatcher.NoHealth)).OnEntityUpdated +=SetMyHealthPanel;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Invincible)).OnEntityAdded += SetInvinTime;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Destroy)).OnEntityAdded += OnTankDestryOnGuidance;
        GameEvent.evtGameHealthUI.AddListener(setHealthUIState);
    }
	/// <summary>
	/// Shows the tank's health bar and name label only while its NoHealth flag is false; the local
	/// player's bag panel follows the same flag.
	/// </summary>
	private void SetMyHealthPanel(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent){
		if (entity.iD.ID == MyInfoData.ID) {
			BagPanel.gameObject.SetActive (!entity.noHealth.noHealth);
			HealthDic[entity.iD.ID].gameObject.SetActive (!entity.noHealth.noHealth);
			NameDic[entity.iD.ID].gameObject.SetActive (!entity.noHealth.noHealth);
		}
		HealthDic[entity.iD.ID].gameObject.SetActive (!entity.noHealth.noHealth);
		NameDic[entity.iD.ID].gameObject.SetActive (!entity.noHealth.noHealth);
	}
    private void SetInvinTime(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
    }
    /// <summary>
    /// This method is used to Invoke _SetInvinTime when Tank has Invincible Component.
    /// </summary>
    /// <param name="entity">无敌坦克的实体</param>
    private void InvokeSetInvinTime(GameEntity entity)
    {
        Text timeTxt = NameDic[entity.iD.ID].Find("timeTxt").GetComponent<Text>();
        if (entity.iD.ID == MyInfoData.ID)
        {
            timeTxt.gameObject.SetActive(false);
            return;
        }
        if (!entity.isInvincible)
        {
            timeTxt.gameObject.SetActive(false);
            return;
        }
        else
        {
            if (entity.iD.ID == MyInfoData.ID)
            {
                timeTxt.gameObject.SetActive(false);
            }
            else {
                timeTxt.gameObject.SetActive(true);
                // The invincible tick count divided by FPS gives the duration in seconds, split
                // into three steps: for 180 ticks at 60 FPS each digit shows for 1 second.
                StartCoroutine(_SetInvinTime(timeTxt, entity.invincibleTime.tick / FPSCtrl.FPS / 3f));
            }
        }
    }
    /// <summary>
    /// 增加无敌期间的倒计时
    /// </summary>
    IEnumerator _SetInvinTime(Text timeTxt, float waitTime)
    {
        int number = 3;
        while (number > 0) {
            timeTxt.text = number.ToString();
            yield return new WaitForSeconds(waitTime);
            number -= 1;
        }
        timeTxt.gameObject.SetActive(false);
    }
	/// <summary>
	/// For about 0.8 seconds of frames, repositions the bag panel and the UI of the local tank and
	/// of every stationary tank. Other tanks with a positive current speed are skipped here.
	/// </summary>
	IEnumerator ReliveSetPos(GameEntity entity){
		float deltaTime = 0;
		while (deltaTime <= 0.8f) {
			deltaTime += Time.deltaTime;
			if (entity.iD.ID == MyInfoData.ID) {
				BagPanel.anchoredPosition = new Vector2 (Camera.main.WorldToScreenPoint (entity.position.position).x,
					Camera.main.WorldToScreenPoint (entity.position.position).y + 40 * AdjustUI_Y (Screen.height));
				foreach (var item in tanks.GetEntities()) {
					if (item.hasCurrentSpeed && item.currentSpeed.currentSpeed > 0 && item.iD.ID != MyInfoData.ID) {
						continue;
					}
					float temp_x = Camera.main.WorldToScreenPoint (item.position.position).x;
					float temp_y = Camera.main.WorldToScreenPoint (item.position.position).y;
					if (!HealthDic.ContainsKey (item.iD.ID) || !NameDic.ContainsKey (item.iD.ID)) {
						continue;
					}
					HealthDic [item.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 60 * AdjustUI_Y (Screen.height));
					NameDic [item.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 90 * AdjustUI_Y (Screen.height));
				}
			}
			yield return null;
		}
	}

	/// <summary>
	/// Creates the health bar and name label the first time an ID appears. When the same ID joins
	/// again, as after a respawn, it only toggles the existing UI by the NoHealth flag.
	/// </summary>
	private void AddUI(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component){
		if (!HealthDic.ContainsKey (entity.iD.ID)) {
			GameObject tankHealth = GameObject.Instantiate (TankUIPrefab);
			tankHealth.transform.SetParent (HealthRect);
			tankHealth.GetComponent<HealthCtrl> ().SetID (entity.iD.ID);
			RectTransform objtranf = tankHealth.GetComponent<RectTransform> ();
			Vector3 localpos = objtranf.localPosition;
			// The local z and rotation are reset after SetParent, so the new UI lies flat on the
			// canvas whatever its world placement was.
			objtranf.localPosition = new Vector3 (localpos.x, localpos.y, 0);
			objtranf.localRotation = Quaternion.identity;
			// The health bar prefab is scaled 40 times at 720 px height; at 1080 px it becomes 60.
			objtranf.localScale = new Vector3 (40f, 40f, 40f)*AdjustUI_Y(Screen.height);
			HealthDic.Add (entity.iD.ID, objtranf);
		} else {
			HealthDic[entity.iD.ID].gameObject.SetActive (!entity.noHealth.noHealth);
		}
        if (!NameDic.ContainsKey(entity.iD.ID))
        {
            GameObject tankName = GameObject.Instantiate(TankNamePrefab);
			tankName.transform.SetParent(NameRect);
			tankName.GetComponent<TankNameCtrl>().SetID(entity.iD.ID,entity);
            RectTransform objtranf = tankName.GetComponent<RectTransform>();
			objtranf.localScale = Vector3.one;
            Vector3 localpos = objtranf.localPosition;
			objtranf.localPosition = new Vector3(localpos.x, localpos.y, 0);
            objtranf.localRotation = Quaternion.identity;
			objtranf.localScale = new Vector3(0.45f, 0.45f, 0.45f)*AdjustUI_Y(Screen.height);
			NameDic.Add(entity.iD.ID, objtranf);
		} else {
			NameDic[entity.iD.ID].gameObject.SetActive (!entity.noHealth.noHealth);
		}
		InvokeSetInvinTime (entity);//放在这里算重生以后也要检测无敌计时
		// Remembers the local tank for UpdateUIPos, which checks its speed before moving other
		// tanks' UI.
		if (entity.iD.ID == MyInfoData.ID) {
			mytank = entity;
			RectTransform bagrect = BagPanel;
			Vector3 localpos = bagrect.localPosition;
			bagrect.localPosition = new Vector3 (localpos.x, localpos.y, 0);
			bagrect.localRotation = Quaternion.identity;
			bagrect.localScale = new Vector3 (0.5f, 0.5f, 0.5f) * AdjustUI_Y (Screen.height);
		} else {
			SetUIPos (entity);
		}
	}

    /// <summary>
    /// Places a tank's health bar and name label after a delay of time seconds. It gives up if the
    /// entity has lost its Position or its UI entries.
    /// </summary>
    IEnumerator SetHeathPos(GameEntity entity,float time)
    {
		yield return new WaitForSeconds (time);
		if (!entity.hasPosition) {
			yield break;
		}
		float temp_x = Camera.main.WorldToScreenPoint (entity.position.position).x;
		float temp_y = Camera.main.WorldToScreenPoint (entity.position.position).y;
		if (!HealthDic.ContainsKey (entity.iD.ID) || !NameDic.ContainsKey (entity.iD.ID)) {
			yield break;
		}
		HealthDic[entity.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 60 * AdjustUI_Y (Screen.height));
		NameDic [entity.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y+90* AdjustUI_Y (Screen.height));
    }

    private void SetUIPos(GameEntity entity)
    {
		if (!entity.hasPosition) {
			return;
		}
		float temp_x = Camera.main.WorldToScreenPoint (entity.position.position).x;
		float temp_y = Camera.main.WorldToScreenPoint (entity.position.position).y;
		if (!HealthDic.ContainsKey (entity.iD.ID) || !NameDic.ContainsKey (entity.iD.ID)) {
			return;
		}
		HealthDic [entity.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 60 * AdjustUI_Y (Screen.height));
		NameDic [entity.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 90 * AdjustUI_Y (Screen.height));
    }
    /// <summary>
    /// Places the bag panel above the tank after a delay; it does nothing if the entity no longer
    /// has a Position.
    /// </summary>
    IEnumerator SetBagPos(GameEntity entity, float time) {
        yield return new WaitForSeconds (time);
		if (!entity.hasPosition) {
			yield break;
		}
		float temp_x = Camera.main.WorldToScreenPoint (entity.position.position).x;
		float temp_y = Camera.main.WorldToScreenPoint (entity.position.position).y;
		BagPanel.anchoredPosition = new Vector2 (temp_x,
			temp_y + 40 * AdjustUI_Y (Screen.height));
    }
	/// <summary>
	/// In guidance mode, drops a destroyed tank's dictionary entries. The UI objects themselves are
	/// not destroyed here.
	/// </summary>
	void OnTankDestryOnGuidance(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component){
		if (GlobalPersistanceData.isGuidance) {
			if (entity.isDestroy) {
				HealthDic.Remove (entity.iD.ID);
				NameDic.Remove (entity.iD.ID);
			}
		}
	}
	/// <summary>
	/// When the local tank joins, places the bag and the UI of every tank that isn't moving. When
	/// another tank joins, it is placed only if the local tank has a CurrentSpeed of zero or less.
	/// </summary>
	void UpdateUIPos(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component){
		if (entity.iD.ID == MyInfoData.ID) {
			float temp_x = Camera.main.WorldToScreenPoint (entity.position.position).x;
			float temp_y = Camera.main.WorldToScreenPoint (entity.position.position).y;
			BagPanel.anchoredPosition = new Vector2 (temp_x, temp_y + 40 * AdjustUI_Y (Screen.height));

			foreach (var item in tanks.GetEntities()) {
				if (item.hasCurrentSpeed && item.currentSpeed.currentSpeed > 0 && item.iD.ID != MyInfoData.ID) {
					continue;
				}
				float posx = Camera.main.WorldToScreenPoint (item.position.position).x;
				float posy = Camera.main.WorldToScreenPoint (item.position.position).y;
				if (!HealthDic.ContainsKey (item.iD.ID) || !NameDic.ContainsKey (item.iD.ID)) {
					continue;
				}
				HealthDic [item.iD.ID].anchoredPosition = new Vector2 (posx, posy + 60 * AdjustUI_Y (Screen.height));
				NameDic [item.iD.ID].anchoredPosition = new Vector2 (posx, posy + 90 * AdjustUI_Y (Screen.height));
			}

		} else {
			if (mytank == null) {
				return;
			}
			if (!mytank.hasCurrentSpeed || mytank.currentSpeed.currentSpeed > 0) {
				return;
			}
			float temp_x = Camera.main.WorldToScreenPoint (entity.position.position).x;
			float temp_y = Camera.main.WorldToScreenPoint (entity.position.position).y;
			if (!HealthDic.ContainsKey (entity.iD.ID) || !NameDic.ContainsKey (entity.iD.ID)) {
				return;
			}
			HealthDic [entity.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 60 * AdjustUI_Y (Screen.height));
			NameDic [entity.iD.ID].anchoredPosition = new Vector2 (temp_x, temp_y + 90 * AdjustUI_Y (Screen.height));
		}
	}

	/// <summary>
	/// Screen height relative to a 720 px reference: 720 gives 1, 1440 gives 2.
	/// </summary>
	private float AdjustUI_Y(int Y_resolution){
		return Y_resolution / 720f;
	}
	private void OnDestroy()
    {
        GameEvent.eventTimming.RemoveListener(TimingEvent);
        mytank = null;
        HealthDic.Clear();
        NameDic.Clear();
        StopAllCoroutines();
		tanks.OnEntityAdded -= AddUI;
		tanks.OnEntityAdded -= UpdateUIPos;
		gamectx.GetGroup(GameMatcher.AllOf (GameMatcher.Tank,GameMatcher.NoHealth)).OnEntityUpdated -=SetMyHealthPanel;
		gamectx.GetGroup(GameMatcher.AllOf (GameMatcher.Tank,GameMatcher.Destroy)).OnEntityAdded -= OnTankDestryOnGuidance;
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Invincible)).OnEntityAdded -= SetInvinTime;
        GameEvent.evtGameHealthUI.RemoveListener(setHealthUIState);
    }

    public CanvasGroup canvasGroup;

    /// <summary>
    /// Restores canvas opacity unless a timing phase is hiding the canvas.
    /// </summary>
    private void show() {
        if (isTiming)
            return;
        canvasGroup.alpha = 1;
    }

    /// <summary>
    /// Deactivates every health bar and name label under both parent rects; show does not
    /// reactivate them.
    /// </summary>
    private void hide()
    {
        foreach (Transform item in HealthRect)
        {
            item.gameObject.SetActive(false);
        }
        foreach (Transform item in NameRect)
        {
            item.gameObject.SetActive(false);
        }
    }

	private void Update(){
		// Space restores normal game speed after anything has changed Time.timeScale.
		if (Input.GetKeyDown (KeyCode.Space)) {
			Time.timeScale = 1;
		}
	}

    /// <summary>
    /// True shows the canvas and reactivates only the local player's UI, then runs ReliveSetPos to
    /// track it. StartCoroutine fails on an inactive object, so the coroutine is started only when
    /// the object is active. False calls hide by name after 0.1 seconds.
    /// </summary>
    private void setHealthUIState(bool istrue) {
        if (istrue)
        {
            show();
            foreach (var t in tanks.GetEntities())
            {
                if (t.iD.ID == MyInfoData.ID)
                {
                    BagPanel.gameObject.SetActive(true);
                    HealthDic[t.iD.ID].gameObject.SetActive(true);
                    NameDic[t.iD.ID].gameObject.SetActive(true);
                    if (gameObject.activeInHierarchy)
                        StartCoroutine(ReliveSetPos(t));
                }
            }
        }
        else {
            Invoke("hide",0.1f);
        }
    }

    void OnEnable() {
    }

    /// <summary>
    /// Start hides the whole canvas through alpha and blocks show; End clears the block and
    /// restores alpha.
    /// </summary>
    void TimingEvent(TimingState state) {
        if (state == TimingState.Start)
        {
            isTiming = true;
            canvasGroup.alpha = 0;
        }
        else if (state == TimingState.End) {
            isTiming = false;
            canvasGroup.alpha =1;
        }
    }

    /// <summary>
    /// Destroys every health and name UI object and empties both shared dictionaries.
    /// </summary>
    void clear() {
        foreach (var t in HealthDic) {
            GameObject.Destroy(t.Value.gameObject);
        }
        HealthDic.Clear();

        foreach (var t in NameDic)
        {
            GameObject.Destroy(t.Value.gameObject);
        }
        NameDic.Clear();
    }
}
