/*
 * Runs the game's Entitas logic each frame and handles starting, ending, restarting and reviving a
 * match. A single persistent instance is created by the static init, whose AddComponent runs Awake
 * first, so the system feature and entity groups exist before init initializes them. Update
 * executes the systems only while running is true, and event listeners toggle that flag. GameOver
 * then tears entities down and loads a scene, rebuilds the tanks, or revives the local player's
 * tank.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine.SceneManagement;

//游戏控制
public class GameCtrl : MonoBehaviour {
    //静态变量
    public static GameCtrl instance;

    public static bool isStartGuid = true;

	public bool running = true;

    /// <summary>
    /// 是否可以复活
    /// </summary>
    private bool _canRevive;

    /// <summary>
    /// Every assignment is logged, including the resets in init and GameOver.
    /// </summary>
    public bool canRevice
    {
        get { return _canRevive; }
        set
        {
            MyLog.DebugLog(value + "----------------------", MyLog.LogColor.red);
            _canRevive = value;
        }

    }

    private float timmer;

    //设置游戏状态
    void setGameStatus(bool start) {
        GameCtrl.instance.running = start;
    }

    //Awake方法
    void Awake(){
        // These three listeners are removed again in OnDestroy, because the events are static and
        // outlive this object.
        LoadingUICtrl.startGameEvt.AddListener(setGameStatus);
        GameEvent.evtGameOver.AddListener(GameOver);
        GameEvent.evtNoHealth.AddListener(noHealth);


        ctx = Contexts.sharedInstance;



        // Systems built here are initialized by init, not here, and are executed in Update.
        system = 
            new Feature("system")
            .Add(new LogicSystem(ctx))
            ;

        tanksGroup =
                ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));

        tanksCharacter =
                ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Character));

        shellGroup =
            ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Shell));

        gasCtrlGroup =
            ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.Battle));

        propCtrlGroup =
            ctx.game.GetGroup(GameMatcher.AllOf(GameMatcher.PropCtrl));

        // Guidance-mode play raises the guidance steps half a second after creation.
        if (GlobalPersistanceData.isGuidance) {
            // Delayed half a second; _GuidanceCreatDestination raises the CloseGameCam and
            // CreatDestination guidance steps.
            Invoke("_GuidanceCreatDestination", 0.5f);
        }
    }

    Entitas.Systems system;
    Contexts ctx;
    Entitas.IGroup<GameEntity> tanks;

    Entitas.IGroup<GameEntity> tanksGroup;

    Entitas.IGroup<GameEntity> tanksCharacter;

    Entitas.IGroup<GameEntity> shellGroup;
    Entitas.IGroup<GameEntity> gasCtrlGroup;
    Entitas.IGroup<GameEntity> propCtrlGroup;

    //公共方法
    public static void init()
    {
        if (GlobalPersistanceData.isGuidance) {
			GameEvent.evtGameGuidance.Invoke(GuidanceState.Start);
		}


        if (instance == null)
        {
            // Created only once, then kept across scene loads, so later calls reuse the same
            // object and its systems until OnDestroy clears instance.
            GameObject temp = new GameObject();
            instance = temp.AddComponent<GameCtrl>();
            temp.name = "GameCtrl";

            instance.canRevice = true;

            DontDestroyOnLoad(temp);
        }

        // When called after the first creation, this reinitializes the systems, resumes the loop
        // and refreshes the tanks group that the revive path in GameOver iterates over.
        if (instance.system != null)
        {
            instance.system.Initialize();
            instance.running = true;
            instance.canRevice = true;

            instance.tanks =
                instance.ctx.game.GetGroup(GameMatcher.Tank);
        }

        // Removed before it is added, so repeated init calls keep a single listener and Timming
        // runs once per event.
        GameEvent.eventTimming.RemoveListener(Timming);
        GameEvent.eventTimming.AddListener(Timming);

        // In guidance mode the timer prefab is not spawned here.
        if (!GlobalPersistanceData.isGuidance)
        {
            GameEvent.eventTimming.Invoke(TimingState.Start);
        }

        instance.playBkMusic();
        instance.Fit();

        //递增玩游戏次数
        GameAnalysticCtrl.Instance.AddPlayTimes();

        //记录进入游戏次数
        if (GameAnalysticCtrl.Instance.isFirstEnterGame)
        {
            GameAnalysticCtrl.Instance.GA_EnterGame();
        }

        //更新最后一次进入游戏的时间
        GameAnalysticCtrl.Instance.UpdateStartGameTime();

        //是否第一次进游戏
        if (!PlayerPrefs.HasKey("Hw_firstOpenGame"))
        {
            PlayerPrefs.SetString("Hw_firstOpenGame", AdMgr.GetSecondsByCurrentTime().ToString());
        }

        if (InterChangeToVedio.Instace.isFirst)
        {
            AdMgr.Instance.setLastShowAdTime();
            InterChangeToVedio.Instace.fistrEnterGame = DateTime.Now;
            InterChangeToVedio.Instace.isFirst = false;
        }
    }

    void Fit()
    {
        // Adjusts only scalers in match-width-or-height mode, using ratios rounded to two
        // decimals. For example, 2340x1080 gives 2.17 > 1.78 and matches height (1). 1920x1080
        // gives 1.78, which is not greater, so it matches width (0).
        var list = FindObjectsOfType<UnityEngine.UI.CanvasScaler>();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].screenMatchMode != UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight) continue;

            if (Math.Round(Screen.width * 1f / Screen.height, 2) > Math.Round(16f / 9f, 2))
            {
                list[i].matchWidthOrHeight = 1f;
            }
            else
            {
                list[i].matchWidthOrHeight = 0;
            }

        }
    }

    void playBkMusic()
    {
        Invoke("_playBkMusic", 0.5f);
    }

    void _playBkMusic()
    {
        MonoSingleton<AudioController>.Instance.BGMPlay(AudioName.game, GlobalPersistanceData.Instance.SFXVolume);
    }

    void _GuidanceCreatDestination()
    {
        GameEvent.evtGameGuidance.Invoke(GuidanceState.CloseGameCam);
        GameEvent.evtGameGuidance.Invoke(GuidanceState.CreatDestination);
    }

	/// <summary>
	/// Static so it can be registered from the static init; on Start it instantiates the Resources
	/// prefab named "Timming" at the origin.
	/// </summary>
	static void Timming(TimingState state){
        if (state == TimingState.Start) {
            GameObject tmp = Instantiate(Resources.Load<GameObject>("Timming"));
            tmp.transform.localPosition = Vector3.zero;
            tmp.transform.localScale = Vector3.one;
        }
	}

    //纯方法
    void Start () {
	}

    /// <summary>
    /// Execute then Cleanup run once per frame, only while running is set; setGameStatus, noHealth
    /// and GameOver can pause the loop.
    /// </summary>
    void Update () {
        if (running)
        {
            system.Execute();
            system.Cleanup();
        }
	}

    void OnDestroy()
    {
        GameEvent.evtGameOver.RemoveListener(GameOver);
        GameEvent.evtNoHealth.RemoveListener(noHealth);
        LoadingUICtrl.startGameEvt.RemoveListener(setGameStatus);

        // Clearing instance lets the next init call build a fresh GameCtrl.
        system.TearDown();
		instance = null;
	}

    public void noHealth(bool state)
    {
        running = state;
    }
    
    [ContextMenu("text")]
    public void test() {
        system.Initialize();
    }
    


    //游戏结束等方法
    public void GameOver(GameOverOperationType operation)
    {
        // Both scene-leaving branches stop the loop and clear reactive systems before the
        // coroutine destroys all entities. The main UI loads build index 0 and offline loads index
        // 5.
        if (operation == GameOverOperationType.gotoMainUI)
        {
            running = false;
            system.ClearReactiveSystems();

            instance.canRevice = true;

            StartCoroutine(waitDestoryEntities(0));

        }
        else if (operation == GameOverOperationType.gotoOffline)
        {
            running = false;
            system.ClearReactiveSystems();
            instance.canRevice = true;

            StartCoroutine(waitDestoryEntities(5));

        }
        else if (operation == GameOverOperationType.restart)
        {
            if (TestCtrl.instance != null)
            {
                TestCtrl.instance.ai移动 = true;
                TestCtrl.instance.ai移动 = true;
            }

            instance.canRevice = true;
            // Restart keeps the loop running and relies on resetFunc to flag entities for
            // destruction and trigger the tank rebuild.
            resetFunc();

            MonoSingleton<AudioController>.Instance.BGMPlay(AudioName.game, GlobalPersistanceData.Instance.SFXVolume);
        }
        else if (operation == GameOverOperationType.revive)
        {
            GameEvent.evtShowGameOverUIState.Invoke(false);

            // Only the tank whose ID matches the local player's is revived.
            foreach (var item in tanks.GetEntities())
            {
                if (item.iD.ID == MyInfoData.ID) {
                    revive(item);
                }
            }

            running = true;
        }
    }

	void revive(GameEntity tank)
    {
		MyLog.DebugLog(EazyToRead.revice, MyLog.LogColor.blue);

        LogicData gg = MyInfoData.getLevelData(0);

        var ss = MyInfoData.getTankSkinConfigure(tank.tankSkinID.tankSkinID);

        tank.ReplaceHaveWhichPropType(PropsModleType.none, true, BattlePropType.none);
        tank.ReplaceFirePutDown(FirePutDownEnum.none);
        tank.ReplaceTankCanFire(true);
        tank.ReplaceNoHealth(false);

        tank.ReplaceTankDontMove(false);

        // Invincibility is stored in ticks as seconds times FPS; for example, "3" seconds at 30
        // FPS gives 90.
        tank.ReplaceInvincibleTime( float.Parse( MyInfoData.getInvincibleConfigure().time )* FPSCtrl.FPS);
        tank.isInvincible = true;

        var post = RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 15);

        // Both the scene object and the Position component are moved, so the view and the entity
        // data agree.
        tank.characterMove.value.gameObject.gameObject.transform.position = post;
        tank.ReplacePosition(post);


        // If a Revive component already exists, only its countdown is reset. Otherwise the
        // component is added with the configured attack and crit buffs.
        if (tank.hasRevive)
        {
            tank.revive.cdTick = (int)(float.Parse(MyInfoData.getReviveBuffConfigure("num1").holdOnTime) * FPSCtrl.FPS);
        }
        else
        {
            tank.AddRevive((int)(float.Parse(MyInfoData.getReviveBuffConfigure("num1").holdOnTime) * FPSCtrl.FPS), float.Parse(MyInfoData.getReviveBuffConfigure("num1").attackBuff), float.Parse(MyInfoData.getReviveBuffConfigure("num1").critBuff));
        }

        StartCoroutine(waitSetTankInfo(tank, tank.level.Level, tank.currentExp.value));
    }

    /// <summary>
    /// The level is written first. The two yields let two frames of system execution run before exp
    /// and current health are written back, with health set to the full health value.
    /// </summary>
    IEnumerator waitSetTankInfo(GameEntity tank, int level, int exp)
    {
        tank.ReplaceLevel(level);

        yield return null;

        yield return null;

        tank.ReplaceCurrentExp(exp);
        tank.ReplaceCurrentHealth(tank.health.Health);
    }

    /// <summary>
    /// Converts a level and exp into total accumulated exp, scales it by game mode, and walks the
    /// same thresholds again to rebuild a level and remainder. Example with both level Exp values
    /// at 50, level 3, exp 20 and HighLevel mode: thresholds are 150 and 200, so the total is 370.
    /// Scaling by 0.7 gives 259, which passes 150 (level 2, remainder 109) and stops at 200.
    /// </summary>
    void getLevelExp(int level, int exp,out int _level,out int _exp)
    {
        _level = 1;
        _exp = 0;
        int needExp = 100;
        for (int i = 1; i < level; i++)
        {

            LogicData gg = MyInfoData.getLevelData(i);
            needExp += int.Parse(gg.Exp);

            _exp = _exp + needExp;
        }

        _exp = _exp + exp;

        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.GuidancePlayer)
        {
            _exp = (int)(_exp * 1f);
        }
        else if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            _exp = (int)(_exp * 0.7f);
        }


        needExp = 100;

        for (int i = 1; i < level; i++)
        {
            LogicData gg = MyInfoData.getLevelData(i);
            needExp += int.Parse(gg.Exp);

            if (_exp>=needExp)
            {
                _level++;
                _exp = _exp - needExp;
            }
            else
            {
                break;
            }
        }
    }
    
    /// <summary>
    /// Waits one frame before destroying game and input entities, and one more before loading.
    /// Indexes 0 and 5 load by build index; any other value goes through the loading screen.
    /// </summary>
    IEnumerator waitDestoryEntities(int index)
    {
        yield return null;
        system.ClearReactiveSystems();
        ctx.game.DestroyAllEntities();
        ctx.input.DestroyAllEntities();
        yield return null;

        if (index == 0 || index == 5)
        {
            SceneManager.LoadSceneAsync(index);
        }
        else
        {
            LoadingScenesCtrl.instance.Show(index);
        }

    }

    void resetFunc() {

        foreach (var item in tanksGroup.GetEntities())
        {
            item.isDestroy = true;
        }

        foreach (var item in tanksCharacter.GetEntities())
        {
            item.isDestroy = true;
        }

        foreach (var item in shellGroup.GetEntities())
        {
            item.isDestroy = true;
        }

        foreach (var item in gasCtrlGroup.GetEntities())
        {
            item.isDestroy = true;
        }

        foreach (var item in propCtrlGroup.GetEntities())
        {
            item.isDestroy = true;
        }

        // Rebuild is raised with false and then true, after every tank, character, shell, battle
        // and prop entity is flagged for destruction.
        GameEvent.evtGameHealthUI.Invoke(false);
        GameEvent.evtGameRebuildTank.Invoke(false);
        GameEvent.evtGameRebuildTank.Invoke(true);
    }

}
