/*
 * Sets up one battle round in an Entitas game context. On Awake it spawns the configured helper
 * prefabs, caches the tank, shell and character groups, and subscribes to the rebuild and guidance
 * events. On Start it loads the lock, reload and AI configuration, creates the map and camera
 * entities, and launches the spawn coroutines. waitInitAi creates the player tank a few frames
 * later, then InitAi feeds AI tanks in one every half second, group by group from AI_1 to AI_35.
 * setEntityComponent is the one place that fills a fresh tank entity with its components and pairs
 * it with a character entity. Config must run before any spawn, because that spawn path reads the
 * configuration Config caches.
 */
using UnityEngine;
using Entitas;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Pathfinding;
using Random = UnityEngine.Random;

/// <summary>
/// Scene component that owns the start-of-round spawning and the guidance-driven spawning. Its
/// event listeners are added in Awake and removed in OnDestroy, so they live exactly as long as
/// this object.
/// </summary>
public class TankInitCtrl : MonoBehaviour
{
    /// <summary>
    /// Lookup index passed to both the lock-CD and reload configuration queries in Config.
    /// </summary>
    public int num = 0;
    /// <summary>
    /// Each prefab here is instantiated once in Awake; the created instances are not kept in any
    /// field.
    /// </summary>
    public GameObject[] initGames;
    /// <summary>
    /// Its lockCD string is parsed as a float for every tank created, so it must hold a numeric
    /// value before the first spawn.
    /// </summary>
    LockCDConfigure lockCDconfig;
    /// <summary>
    /// Its time string becomes each tank's BagCountCD, parsed per tank in setEntityComponent.
    /// </summary>
    ReLoadConfigure bagCountCD;
    
    /// <summary>
    /// Static, so each call to Config overwrites it and other classes can read the latest value
    /// without a reference to this component.
    /// </summary>
    public static AIInitConfigure aIInitConfigure;
    /// <summary>
    /// Holds AI_1 to AI_35 as strings, each parsed as the number of AI tanks to spawn for that
    /// group.
    /// </summary>
    AIConfigure aiConfig;
    /// <summary>
    /// Fetched again for each AI tank, and that tank's name and flag are read from the freshly
    /// returned value.
    /// </summary>
    NameConfigure nameComfig;
    /// <summary>
    /// Assigned in init; every method here that creates entities depends on it having been set
    /// first.
    /// </summary>
    Contexts Ctx;
    /// <summary>
    /// Inspector-set mode used only by Config; GetTankNum and the spawn branches read
    /// GlobalPersistanceData.CurrentGameMode instead.
    /// </summary>
    public GlobalPersistanceData.GameMode gameModle;
    /// <summary>
    /// Total AI count, stored by InitAi and handed to every AI entity's AIConfigure component.
    /// </summary>
    int aiCount;
    /// <summary>
    /// One half-second wait object, created in InitAi and yielded after every AI spawn rather than
    /// allocated each time.
    /// </summary>
    WaitForSeconds waitForSeconds;
    /// <summary>
    /// Runs before Start, so the groups and listeners exist before init or any event can reach the
    /// spawn code.
    /// </summary>
    private void Awake()
    {
        // The instance returned by Instantiate is discarded, so these objects are never tracked or
        // destroyed by this class.
        for (int i = 0; i < initGames.Length; i++)
        {
            GameObject game = Instantiate(initGames[i]);
            
        }
        // Entitas groups update themselves as entities gain or lose components, so caching them
        // once keeps cleanGameObject's sets current.
        tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank);
        shells = Contexts.sharedInstance.game.GetGroup(GameMatcher.Shell);
        tankcharacter = Contexts.sharedInstance.game.GetGroup(GameMatcher.Character);
        // A rebuild event with true restarts the player and AI spawning; guidance events drive the
        // tutorial spawning in GuidanceTank.
        GameEvent.evtGameRebuildTank.AddListener(rebuildTank);
        GameEvent.evtGameGuidance.AddListener(GuidanceTank);
    }
    /// <summary>
    /// Player spawn points for map layout 1. The first and last entries are equal, so that point is
    /// picked two times in eight.
    /// </summary>
    Vector3[] tankScenes1Pos = new Vector3[]
    {
        new Vector3(-38, 0, 36),
        new Vector3(38, 0, 36),
        new Vector3(0, 0, -34),
        new Vector3(0, 0, 34),
        new Vector3(35, 0, 0),
        new Vector3(-35, 0, 0),
        new Vector3(38, 0, -36),
        new Vector3(-38, 0, 36)
    };
    /// <summary>
    /// Eight player spawn points for layout 2, four at the ±41.5 corners and four at ±20.
    /// </summary>
    Vector3[] tankScenes2Pos = new Vector3[]
    {
        new Vector3(-41.5f, 0, 41.5f),
        new Vector3(-41.5f, 0, -41.5f),
        new Vector3(41.5f, 0, 41.5f),
        new Vector3(41.5f, 0, -41.5f),
        new Vector3(20, 0, 20),
        new Vector3(20, 0, -20),
        new Vector3(-20, 0, -20),
        new Vector3(-20, 0, 20)
    };
    /// <summary>
    /// Eight player spawn points for layout 3, four near the centre at ±10 and four on the axes at
    /// ±45.
    /// </summary>
    Vector3[] tankScenes3Pos = new Vector3[]
    {
        new Vector3(-10, 0, 10),
        new Vector3(-10, 0, -10),
        new Vector3(10, 0, 10),
        new Vector3(10, 0, -10),
        new Vector3(45, 0, 0),
        new Vector3(-45, 0, 0),
        new Vector3(0, 0, -45),
        new Vector3(0, 0, 45)
    };
    /// <summary>
    /// Layout 4 has only four points, so Random.Range(0, 4) picks among indices 0 to 3.
    /// </summary>
    Vector3[] tankScenes4Pos = new Vector3[]
    {
        new Vector3(-41.57f, 0, -34.34f),
        new Vector3(41.57f, 0, -34.34f),
        new Vector3(-41.57f, 0, 34.34f),
        new Vector3(41.57f, 0, 34.34f)
    };
    /// <summary>
    /// Sequence number passed to each AI's AIConfigure. It starts at 1, rises after every AI tank,
    /// and is never reset, so a rebuilt round continues the count.
    /// </summary>
    int index = 1;
    /// <summary>
    /// Width and height handed to the random-position helper in MidLevel mode, in place of
    /// GlobalPersistanceData.xlength and ylength.
    /// </summary>
    float battleValue = 380;
    /// <summary>
    /// Order matters here: GameCtrl.init, then Config to load the configuration, then init to
    /// create entities and start spawning that reads it.
    /// </summary>
    void Start()
    {
        // When a TestCtrl already exists, the AI movement flag is switched on before the round
        // starts.
        if (TestCtrl.instance!=null)
        {
            TestCtrl.instance.ai移动 = true;
            TestCtrl.instance.ai移动 = true;
        }
        // Called before Config, so whatever it prepares is already in place when the configuration
        // lookups run.
        GameCtrl.init();
        Config();
        init();

        // TestCtrl is created only when none exists yet, after the round has been set up.
        if (TestCtrl.instance==null)
        {
            TestCtrl.init();
        }
    }
    /// <summary>
    /// Computes the same total as InitAi without an instance. It looks up the AI init entry for the
    /// current mode and player level, then sums every AI_n count.
    /// </summary>
    public static int GetTankNum()
    {
        // Keyed by GlobalPersistanceData.CurrentGameMode, whereas Config uses the gameModle field,
        // so the two totals can differ when those modes differ.
        AIInitConfigure aIInit = MyInfoData.getAIInitConfigure(GlobalPersistanceData.CurrentGameMode.ToString(), PlayerInfoSystem.playerLevel.Value);
        AIConfigure aiConfig = MyInfoData.getAIConfigure(aIInit.aiConfig);
        // The fields are added in a mixed order, but the sum is the same. int.Parse throws
        // FormatException if any field is empty or not a whole number, and nothing here catches
        // it.
        int a1 = int.Parse(aiConfig.AI_1) +
        int.Parse(aiConfig.AI_2) +
        int.Parse(aiConfig.AI_3) +
        int.Parse(aiConfig.AI_4) +
        int.Parse(aiConfig.AI_5) +
        int.Parse(aiConfig.AI_6) +
        int.Parse(aiConfig.AI_7) +
        int.Parse(aiConfig.AI_8) +
        int.Parse(aiConfig.AI_9) +
        int.Parse(aiConfig.AI_10) +
        int.Parse(aiConfig.AI_11) +
        int.Parse(aiConfig.AI_12) +
        int.Parse(aiConfig.AI_13) +
        int.Parse(aiConfig.AI_14) +
        int.Parse(aiConfig.AI_15) +
        int.Parse(aiConfig.AI_21) +
        int.Parse(aiConfig.AI_22) +
        int.Parse(aiConfig.AI_23) +
        int.Parse(aiConfig.AI_24) +
        int.Parse(aiConfig.AI_25) +
        int.Parse(aiConfig.AI_26) +
        int.Parse(aiConfig.AI_27) +
        int.Parse(aiConfig.AI_28) +
        int.Parse(aiConfig.AI_29) +
        int.Parse(aiConfig.AI_30) +
        int.Parse(aiConfig.AI_16) +
        int.Parse(aiConfig.AI_17) +
        int.Parse(aiConfig.AI_18) +
        int.Parse(aiConfig.AI_19) +
        int.Parse(aiConfig.AI_20) +
        int.Parse(aiConfig.AI_31) +
        int.Parse(aiConfig.AI_32) +
        int.Parse(aiConfig.AI_33) +
        int.Parse(aiConfig.AI_34) +
        int.Parse(aiConfig.AI_35);
        // Logged through the error channel, so it shows as an error entry even though it only
        // reports the count.
        Debug.LogError("ai num:" + a1);
        return a1;
    }
    void Update()
    {

    }
    /// <summary>
    /// Removes the same delegates added in Awake, so a destroyed controller is not called by later
    /// events.
    /// </summary>
    void OnDestroy()
    {
        GameEvent.evtGameRebuildTank.RemoveListener(rebuildTank);
        GameEvent.evtGameGuidance.RemoveListener(GuidanceTank);
    }
    /// <summary>
    /// ContextMenu exposes the method in the Inspector's component menu, so init can also be
    /// triggered by hand in the editor.
    /// </summary>
    [ContextMenu("init")]
    void init()
    {
        // init reads this field and the spawn coroutines use it later, so it must be set before
        // StartCoroutine.
        Ctx = Contexts.sharedInstance;
        // The coroutine starts now, but its first steps only wait frames, so the map and camera
        // entities below exist before the player tank is created.
        StartCoroutine(waitInitAi());

        //地形
        GameEntity nextMapEntity = Ctx.game.CreateEntity();
        // Flags the entity that asks for the next map; its Num component chooses the layout.
        nextMapEntity.isNextMap = true;
        int scenesNum;
        // MidLevel always uses layout 2; other modes pick 4 in Christmas mode and otherwise a
        // random 1 to 3.
        if (GlobalPersistanceData.CurrentGameMode==GlobalPersistanceData.GameMode.MidLevel)
        {
            scenesNum = 2;
        }
        else
        {
            if (!MainMenuUICtrl.isChristmasModle)
            {
                // Random.Range with int arguments excludes the maximum, so it returns 1 to 999,
                // and the modulo maps that to 0 to 2 before adding 1. For example, 500 % 3 = 2,
                // which gives layout 3.
                scenesNum = Random.Range(1, 1000) % 3+1;
            }
            else
            {
                // Christmas mode uses the four-point layout.
                scenesNum = 4;
            }
            Debug.Log(EazyToRead.randomScene);
        }
        // The layout number is stored as the entity's Num component.
        nextMapEntity.AddNum(scenesNum);

        //摄像机
        GameEntity cameraEntity = Ctx.game.CreateEntity();
        // A single camera entity is created; its distance starts at the configured minimum and its
        // position change value at zero.
        cameraEntity.isCamera = true;
        // minValue is parsed as a float, so the camera configuration must hold a numeric string.
        cameraEntity.ReplaceCameraDistance(float.Parse(MyInfoData.getCameraConfigure().minValue), 0);
        cameraEntity.ReplaceCameraPositionChangeValue(0f);
    }

    /// <summary>
    /// Loads the per-round configuration that setEntityComponent and InitAi read. It must run
    /// before the first spawn.
    /// </summary>
    void Config()
    {
        // The lock and reload entries are both looked up by the inspector index num.
        lockCDconfig = MyInfoData.getLockCDConfigure(num);

        bagCountCD = MyInfoData.getReLoadConfigure(num);
        // The AI init entry depends on the mode and the player's level; its aiConfig key then
        // selects the per-group counts.
        aIInitConfigure = MyInfoData.getAIInitConfigure(gameModle.ToString(), PlayerInfoSystem.playerLevel.Value);
        aiConfig = MyInfoData.getAIConfigure(aIInitConfigure.aiConfig);

    }
    /// <summary>
    /// Creates the player tank after a short delay, then starts AI spawning unless guidance is
    /// active. The rebuild event reuses it to repopulate a round.
    /// </summary>
    IEnumerator waitInitAi()
    {
        // Each of these two yields suspends the coroutine until a later frame, letting the map and
        // camera entities settle first.
        yield return 5;
        yield return null;
        GameEntity entity = Ctx.game.CreateEntity();
        // The prefab name is "tank" plus the tank ID divided by 1000. With an integer ID of 3005
        // this gives tank3.
        string tankName = "tank" + GlobalPersistanceData.MyCurrentTankID.Value/1000;
        MyLog.DebugLog(EazyToRead.creatTank, MyLog.LogColor.blue);
        // MidLevel places the player randomly within the battleValue bounds instead of using the
        // fixed spawn tables.
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
        {
            // The player always gets ID 1; AI tanks use IDs from 100 upward, and the guidance AI
            // uses 201.
            setEntityComponent(entity, 1, tankName, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), false, string.Empty);
        }
        else
        {
            // Outside guidance, the player spawns at one of the fixed points of the current
            // layout.
            if (!GlobalPersistanceData.isGuidance)
            {
                // This starting value is always replaced, because the switch below has a default
                // branch.
                Vector3 position = new Vector3(-38, 0, 20);
                // Keyed by GlobalPersistanceData.Instance.tankScenes, not by the layout number
                // init just chose. Values 1 to 4 pick from the matching table.
                switch (GlobalPersistanceData.Instance.tankScenes)
                {
                    case 1: position = tankScenes1Pos[Random.Range(0, tankScenes1Pos.Length)];
                        break;
                    case 2: position = tankScenes2Pos[Random.Range(0, tankScenes2Pos.Length)];
                        break;
                    case 3: position = tankScenes3Pos[Random.Range(0, tankScenes3Pos.Length)];
                        break;
                    case 4: position = tankScenes4Pos[Random.Range(0, tankScenes4Pos.Length)];
                        break;
                    // Any other layout value places the player at (0, 0, 20).
                    default: position = new Vector3(0, 0,20);
                        break;
                }
                setEntityComponent(entity, 1, tankName, position, false, string.Empty);
            }
            else
            {
                // During guidance, the player starts at the position defined by the guidance
                // settings.
                setEntityComponent(entity, 1, tankName, GuidanceSettingDate.tankPos, false, string.Empty);
            }
        }
        // Four more frames pass after the player is created before any AI tank appears.
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        // During guidance no AI spawn starts here; GuidanceTank starts InitAi when the tutorial
        // finishes.
        if (!GlobalPersistanceData.isGuidance) StartCoroutine(InitAi());
        // Shows the health UI once the player tank exists.
        GameEvent.evtGameHealthUI.Invoke(true);
    }
    /// <summary>
    /// Spawns every configured AI tank in sequence, half a second apart, from AI_1 to AI_35. Each
    /// group's IDs start at 100 times the group number.
    /// </summary>
    private IEnumerator InitAi()
    {
        // A fresh wait object is made on each run and shared by all the loops below.
        waitForSeconds = new WaitForSeconds(0.5f);
        MyLog.DebugLog(EazyToRead.creatAiTank, MyLog.LogColor.blue);
        // If any field fails to parse, aiCount keeps its previous value, which is 0 on the first
        // round, and only an empty log line is written.
        try
        {
            aiCount
              = int.Parse(aiConfig.AI_1) +
                int.Parse(aiConfig.AI_2) +
                int.Parse(aiConfig.AI_3) +
                int.Parse(aiConfig.AI_4) +
                int.Parse(aiConfig.AI_5) +
                int.Parse(aiConfig.AI_6) +
                int.Parse(aiConfig.AI_7) +
                int.Parse(aiConfig.AI_8) +
                int.Parse(aiConfig.AI_9) +
                int.Parse(aiConfig.AI_10) +
                int.Parse(aiConfig.AI_11) +
                int.Parse(aiConfig.AI_12) +
                int.Parse(aiConfig.AI_13) +
                int.Parse(aiConfig.AI_14) +
                int.Parse(aiConfig.AI_15) +
                int.Parse(aiConfig.AI_21) +
                int.Parse(aiConfig.AI_22) +
                int.Parse(aiConfig.AI_23) +
                int.Parse(aiConfig.AI_24) +
                int.Parse(aiConfig.AI_25) +
                int.Parse(aiConfig.AI_26) +
                int.Parse(aiConfig.AI_27) +
                int.Parse(aiConfig.AI_28) +
                int.Parse(aiConfig.AI_29) +
                int.Parse(aiConfig.AI_30) +
                int.Parse(aiConfig.AI_16) +
                int.Parse(aiConfig.AI_17) +
                int.Parse(aiConfig.AI_18) +
                int.Parse(aiConfig.AI_19) +
                int.Parse(aiConfig.AI_20) +
                int.Parse(aiConfig.AI_31) +
                int.Parse(aiConfig.AI_32) +
                int.Parse(aiConfig.AI_33) +
                int.Parse(aiConfig.AI_34) +
                int.Parse(aiConfig.AI_35);
        }
        catch (Exception)
        {
            // An empty string is logged, so a failed count leaves no message beyond a blank entry.
            Debug.Log(string.Empty);
        }

        // The loop condition parses the field again on every pass, so the number of tanks always
        // follows the current AI_1 text. The same pattern repeats for each group below.
        for (int i = 0; i < int.Parse(aiConfig.AI_1); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                // IDs are 100 + i here, 200 + i for AI_2, and so on. A group's IDs stay inside its
                // own block of 100 only while that group's count is below 100.
                setEntityComponent(entity, 100 + i,
                    MyInfoData.getAIInfoConfigure("AI_1").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_1");
            }
            else
            {
                setEntityComponent(entity, 100 + i,
                     MyInfoData.getAIInfoConfigure("AI_1").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_1");
            }

            // Waits half a second between tanks, so a total of N AI tanks takes about N × 0.5
            // seconds to appear.
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_2); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 200 + i,
                    MyInfoData.getAIInfoConfigure("AI_2").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_2");
            }
            else
            {
                setEntityComponent(entity, 200 + i,
                     MyInfoData.getAIInfoConfigure("AI_2").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_2");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_3); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 300 + i,
                    MyInfoData.getAIInfoConfigure("AI_3").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_3");
            }
            else
            {
                setEntityComponent(entity, 300 + i,
                     MyInfoData.getAIInfoConfigure("AI_3").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_3");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_4); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 400 + i,
                    MyInfoData.getAIInfoConfigure("AI_4").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_4");
            }
            else
            {
                setEntityComponent(entity, 400 + i,
                     MyInfoData.getAIInfoConfigure("AI_4").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_4");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_5); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 500 + i,
                    MyInfoData.getAIInfoConfigure("AI_5").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_5");
            }
            else
            {
                setEntityComponent(entity, 500 + i,
                     MyInfoData.getAIInfoConfigure("AI_5").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_5");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_6); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 600 + i,
                    MyInfoData.getAIInfoConfigure("AI_6").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_6");
            }
            else
            {
                setEntityComponent(entity, 600 + i,
                     MyInfoData.getAIInfoConfigure("AI_6").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_6");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_7); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 700 + i,
                    MyInfoData.getAIInfoConfigure("AI_7").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_7");
            }
            else
            {
                setEntityComponent(entity, 700 + i,
                     MyInfoData.getAIInfoConfigure("AI_7").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_7");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_8); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 800 + i,
                    MyInfoData.getAIInfoConfigure("AI_8").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_8");
            }
            else
            {
                setEntityComponent(entity, 800 + i,
                     MyInfoData.getAIInfoConfigure("AI_8").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_8");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_9); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 900 + i,
                    MyInfoData.getAIInfoConfigure("AI_9").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_9");
            }
            else
            {
                setEntityComponent(entity, 900 + i,
                     MyInfoData.getAIInfoConfigure("AI_9").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_9");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_10); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1000 + i,
                    MyInfoData.getAIInfoConfigure("AI_10").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_10");
            }
            else
            {
                setEntityComponent(entity, 1000 + i,
                     MyInfoData.getAIInfoConfigure("AI_10").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_10");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_11); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1100 + i,
                    MyInfoData.getAIInfoConfigure("AI_11").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_11");
            }
            else
            {
                setEntityComponent(entity, 1100 + i,
                     MyInfoData.getAIInfoConfigure("AI_11").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_11");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_12); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1200 + i,
                    MyInfoData.getAIInfoConfigure("AI_12").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_12");
            }
            else
            {
                setEntityComponent(entity, 1200 + i,
                     MyInfoData.getAIInfoConfigure("AI_12").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_12");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_13); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1300 + i,
                    MyInfoData.getAIInfoConfigure("AI_13").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_13");
            }
            else
            {
                setEntityComponent(entity, 1300 + i,
                     MyInfoData.getAIInfoConfigure("AI_13").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_13");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_14); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1400 + i,
                    MyInfoData.getAIInfoConfigure("AI_14").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_14");
            }
            else
            {
                setEntityComponent(entity, 1400 + i,
                     MyInfoData.getAIInfoConfigure("AI_14").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_14");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_15); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1500 + i,
                    MyInfoData.getAIInfoConfigure("AI_15").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_15");
            }
            else
            {
                setEntityComponent(entity, 1500 + i,
                     MyInfoData.getAIInfoConfigure("AI_15").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_15");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_16); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1600 + i,
                    MyInfoData.getAIInfoConfigure("AI_16").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_16");
            }
            else
            {
                setEntityComponent(entity, 1600 + i,
                     MyInfoData.getAIInfoConfigure("AI_16").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_16");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_17); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1700 + i,
                    MyInfoData.getAIInfoConfigure("AI_17").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_17");
            }
            else
            {
                setEntityComponent(entity, 1700 + i,
                     MyInfoData.getAIInfoConfigure("AI_17").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_17");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_18); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1800 + i,
                    MyInfoData.getAIInfoConfigure("AI_18").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_18");
            }
            else
            {
                setEntityComponent(entity, 1800 + i,
                     MyInfoData.getAIInfoConfigure("AI_18").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_18");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_19); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 1900 + i,
                    MyInfoData.getAIInfoConfigure("AI_19").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_19");
            }
            else
            {
                setEntityComponent(entity, 1900 + i,
                     MyInfoData.getAIInfoConfigure("AI_19").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_19");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_20); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2000 + i,
                    MyInfoData.getAIInfoConfigure("AI_20").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_20");
            }
            else
            {
                setEntityComponent(entity, 2000 + i,
                     MyInfoData.getAIInfoConfigure("AI_20").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_20");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_21); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2100 + i,
                    MyInfoData.getAIInfoConfigure("AI_21").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_21");
            }
            else
            {
                setEntityComponent(entity, 2100 + i,
                     MyInfoData.getAIInfoConfigure("AI_21").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_21");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_22); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2200 + i,
                    MyInfoData.getAIInfoConfigure("AI_22").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_22");
            }
            else
            {
                // Outside MidLevel this group uses fixed 80 by 80 bounds rather than xlength and
                // ylength.
                setEntityComponent(entity, 2200 + i,
                     MyInfoData.getAIInfoConfigure("AI_22").tankPrefab, RangomPosition.getRandomPosition(80, 80, 2.5f, 5f), true, "AI_22");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_23); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2300 + i,
                    MyInfoData.getAIInfoConfigure("AI_23").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_23");
            }
            else
            {
                setEntityComponent(entity, 2300 + i,
                     MyInfoData.getAIInfoConfigure("AI_23").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_23");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_24); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2400 + i,
                    MyInfoData.getAIInfoConfigure("AI_24").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_24");
            }
            else
            {
                setEntityComponent(entity, 2400 + i,
                     MyInfoData.getAIInfoConfigure("AI_24").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_24");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_25); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2500 + i,
                    MyInfoData.getAIInfoConfigure("AI_25").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_25");
            }
            else
            {
                setEntityComponent(entity, 2500 + i,
                     MyInfoData.getAIInfoConfigure("AI_25").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_25");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_26); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2600 + i,
                    MyInfoData.getAIInfoConfigure("AI_26").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_26");
            }
            else
            {
                setEntityComponent(entity, 2600 + i,
                     MyInfoData.getAIInfoConfigure("AI_26").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_26");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_27); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2700 + i,
                    MyInfoData.getAIInfoConfigure("AI_27").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_27");
            }
            else
            {
                setEntityComponent(entity, 2700 + i,
                     MyInfoData.getAIInfoConfigure("AI_27").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_27");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_28); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2800 + i,
                    MyInfoData.getAIInfoConfigure("AI_28").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_28");
            }
            else
            {
                setEntityComponent(entity, 2800 + i,
                     MyInfoData.getAIInfoConfigure("AI_28").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_28");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_29); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 2900 + i,
                    MyInfoData.getAIInfoConfigure("AI_29").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_29");
            }
            else
            {
                setEntityComponent(entity, 2900 + i,
                     MyInfoData.getAIInfoConfigure("AI_29").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_29");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_30); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 3000 + i,
                    MyInfoData.getAIInfoConfigure("AI_30").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_30");
            }
            else
            {
                setEntityComponent(entity, 3000 + i,
                     MyInfoData.getAIInfoConfigure("AI_30").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_30");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_31); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 3100 + i,
                    MyInfoData.getAIInfoConfigure("AI_31").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_31");
            }
            else
            {
                setEntityComponent(entity, 3100 + i,
                     MyInfoData.getAIInfoConfigure("AI_31").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_31");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_32); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 3200 + i,
                    MyInfoData.getAIInfoConfigure("AI_32").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_32");
            }
            else
            {
                setEntityComponent(entity, 3200 + i,
                     MyInfoData.getAIInfoConfigure("AI_32").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_32");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_33); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 3300 + i,
                    MyInfoData.getAIInfoConfigure("AI_33").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_33");
            }
            else
            {
                setEntityComponent(entity, 3300 + i,
                     MyInfoData.getAIInfoConfigure("AI_33").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_33");
            }
            yield return waitForSeconds;
        }
        for (int i = 0; i < int.Parse(aiConfig.AI_34); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 3400 + i,
                    MyInfoData.getAIInfoConfigure("AI_34").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_34");
            }
            else
            {
                setEntityComponent(entity, 3400 + i,
                     MyInfoData.getAIInfoConfigure("AI_34").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_34");
            }
            yield return waitForSeconds;
        }
        // Last group: AI_35 tanks get IDs from 3500 upward, and the coroutine ends after its final
        // wait.
        for (int i = 0; i < int.Parse(aiConfig.AI_35); i++)
        {
            GameEntity entity = Ctx.game.CreateEntity();
            if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
            {
                setEntityComponent(entity, 3500 + i,
                    MyInfoData.getAIInfoConfigure("AI_35").tankPrefab, RangomPosition.getRandomPosition(battleValue, battleValue, 2.5f, 5f), true, "AI_35");
            }
            else
            {
                setEntityComponent(entity, 3500 + i,
                     MyInfoData.getAIInfoConfigure("AI_35").tankPrefab, RangomPosition.getRandomPosition(GlobalPersistanceData.xlength, GlobalPersistanceData.ylength, 2.5f, 5f), true, "AI_35");
            }
            yield return waitForSeconds;
        }
    }

    /// <summary>
    /// Reacts to tutorial steps: on the skill step it spawns one stationary AI, on the kill step it
    /// lets AI move again, and on finish it makes the player invincible and starts normal AI
    /// spawning.
    /// </summary>
    private void GuidanceTank(GuidanceState state)
    {
        if (state == GuidanceState.OnUpSkill)
        {
            // Freezes AI movement so the single tutorial AI stays in place.
            TestCtrl.instance.ai移动 = false;
            TestCtrl.instance.ai移动 = false;
            GameEntity entity = Ctx.game.CreateEntity();
            // The tutorial AI uses ID 201, the AI_2 prefab and AI_2 settings, and spawns at the
            // guidance AI position.
            setEntityComponent(entity, 201,
                    MyInfoData.getAIInfoConfigure("AI_2").tankPrefab, GuidanceSettingDate.tankAIPos, true, "AI_2");
        }
        else if (state == GuidanceState.OnKillAi)
        {
            // Re-enables AI movement after the tutorial kill step.
            TestCtrl.instance.ai移动 = true;
            TestCtrl.instance.ai移动 = true;
        }
        else if (state == GuidanceState.OnGuidFinish)
        {
            // Fetches the Tank group directly and searches it for the player's tank by ID.
            var tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.Tank);
            foreach (GameEntity entity in tanks.GetEntities())
            {
                // Only the entity whose iD matches MyInfoData.ID is changed.
                if (MyInfoData.ID == entity.iD.ID)
                {
                    entity.isInvincible = true;
                    // The invincibility time is the configured seconds times FPSCtrl.FPS. For
                    // example, 3 seconds at 30 gives 90.
                    entity.ReplaceInvincibleTime( float.Parse(MyInfoData.getInvincibleConfigure().time) * FPSCtrl.FPS);

                }
            }
            // Cleared before InitAi starts, so the AI tanks it creates take the non-guidance
            // branch and get isInvincible set to true.
            GlobalPersistanceData.isGuidance = false;
            // Starts the normal AI spawning that waitInitAi skipped during guidance.
            StartCoroutine(InitAi());
            // Needs an object tagged scenes1 with a child named P_stop in the scene; that child is
            // deactivated here.
            GameObject.FindGameObjectWithTag("scenes1").transform.Find("P_stop").gameObject.SetActive(false);
            // Stores true under the key isGuidance through the ES2 save library.
            ES2.Save(true, "isGuidance");
        }
    }

    /// <summary>
    /// Fills a newly created entity with every tank component and creates its linked character
    /// entity. Entitas Add calls throw if the component is already present, so the entity must be
    /// fresh.
    /// </summary>
    void setEntityComponent(GameEntity game,
        int id,//物体ID
        string tankName,//坦克名字
        Vector3 position, bool isAI, string aiLevel)
    {
        // A name containing '、' is a list of variants; one is picked at random and prefixed with
        // "tank". For example, "1、3" becomes tank1 or tank3.
        if (tankName.Contains("、"))
        {
            string[] tanks = tankName.Split('、');
            tankName = "tank" + tanks[Random.Range(0, tanks.Length)];
        }

        // Players use their current tank ID as the skin; AI tanks get a random variant below.
        string tankSkinID = string.Empty;
        if (isAI)
        {
            // Random.Range(0, 1000) gives 0 to 999, so this yields 1 to 7. For example, 999 % 7 =
            // 5 gives 6, and a tank1 AI gets skin 1006.
            int randomIndex = Random.Range(0, 1000) % 7 + 1;
            // tank7 always gets skin 7001. Any name not matched here keeps the empty skin ID.
            if (tankName == "tank1")
                tankSkinID = "100" + randomIndex.ToString();
            else if (tankName == "tank2")
                tankSkinID = "200" + randomIndex.ToString();
            else if (tankName == "tank3")
                tankSkinID = "300" + randomIndex.ToString();
            else if (tankName == "tank4")
                tankSkinID = "400" + randomIndex.ToString();
            else if (tankName == "tank5")
                tankSkinID = "500" + randomIndex.ToString();
            else if (tankName == "tank6")
                tankSkinID = "600" + randomIndex.ToString();
            else if (tankName == "tank7")
                tankSkinID = "7001";
            else if (tankName == "tank8")
                tankSkinID = "800" + randomIndex.ToString();
            // AI tanks get a fixed invincibility time of 2 × FPSCtrl.FPS ticks.
            game.AddTankSkinID(tankSkinID);
            game.AddInvincibleTime(2 * FPSCtrl.FPS);
        }
        else
        {
            // The player's skin ID is the full current tank ID as text, unlike the divided value
            // used for the prefab name.
            game.AddTankSkinID(GlobalPersistanceData.MyCurrentTankID.Value.ToString());
            // Double-kill tracking starts at zero, stamped with the current time, and the
            // first-kill flag is set for the player only.
            game.AddDoubleKill(0, DateTime.Now);
             game.isIsFirstKill = true;
            // The player's invincibility time comes from configuration in seconds, scaled by
            // FPSCtrl.FPS.
            game.AddInvincibleTime(float.Parse(MyInfoData.getInvincibleConfigure().time) * FPSCtrl.FPS);

        }
        // The same ID is also given to the character entity below, which ties the pair together.
        game.AddID(id);
        // During guidance no tank starts invincible; otherwise every tank does.
        if (GlobalPersistanceData.isGuidance)
        {
            game.isInvincible = false;
        }
        else
        {
            game.isInvincible = true;
        }

        // The components added from here on are the same for players and AI; only name, flag, AI
        // data and skin differ.
        game.AddNoHealth(false);
        game.AddPrefab(tankName);
        game.isTank = true;
        game.AddRotation(Quaternion.identity);
        game.AddPosition(position);
        game.AddShellType(ShellTypeEnum.none);
        // Reload and lock timers are parsed from the configuration cached by Config, so Config
        // must have run before any spawn.
        game.AddBagCountCD(float.Parse(bagCountCD.time));

        game.AddScale(Vector3.one);
        // A non-numeric lockCD makes float.Parse throw, which stops the spawning coroutine at this
        // tank.
        game.AddTankLockTimer(float.Parse(lockCDconfig.lockCD));
        game.AddSkillType(SkillTypeEnum.none);
        game.AddSkillPutDown(SkillPutDownType.None);
        game.AddFirePutDown(FirePutDownEnum.none);

        game.AddTankCanFire(true);
        // Must come before AddCurrentHealth, because that call reads the health component this
        // step supplies.
        MyInfoData.addTankEntityBasicData(game, 0, aiLevel);

        // Current health starts at the tank's full health value.
        game.AddCurrentHealth(game.health.Health);
        game.AddCurrentHealthToFull(false);

        // Experience is added at zero and then replaced with zero, so it ends at 0 either way.
        game.AddCurrentExp(0);
        game.ReplaceCurrentExp(0);

        game.AddScore(0);
        game.AddRender(true);
        game.AddInGrass(0);
        game.AddShell_DaoDanLevel(DaoDanLevel.level1);
        game.AddShell_PaoDanLevel(PaoDanLevel.level1);
        game.AddShell_SanDanLevel(SanDanLevel.level1);
        game.AddLockFire(false, Vector3.zero);
        game.AddOutputCount(0);

        // Only AI tanks get the AI configuration, a target transform, a random name and a flag.
        if (isAI)
        {
            game.isAI = true;
            // Every value comes from tables keyed by the AI level string. Time values are
            // multiplied by FPSCtrl.FPS, so they are stored in ticks rather than seconds.
            game.AddAIConfigure(aiCount,
                index,
                aiLevel,
                float.Parse(MyInfoData.getAIAreaConfigure(aiLevel).Radius), 
                                 0,
                float.Parse(MyInfoData.getAIFollowAttackConfigure(aiLevel).time) * FPSCtrl.FPS,
                float.Parse(MyInfoData.getAIFindBlood(aiLevel).health),
                float.Parse(MyInfoData.getAIEscapeConfigure(aiLevel).distance),
                 bool.Parse(MyInfoData.getAIInfoConfigure(aiLevel).findExp),
                 bool.Parse(MyInfoData.getAIInfoConfigure(aiLevel).useSkill),
                 float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dLockTime) * FPSCtrl.FPS,
                 float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dLockTime) * FPSCtrl.FPS,
                 -1,
                 float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dEscapeTime) * FPSCtrl.FPS,
                 float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dEscapeTime) * FPSCtrl.FPS,
                 -1,
                 float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dFollowTime) * FPSCtrl.FPS,
                 float.Parse(MyInfoData.getAIDelayedLockTimeConfigure(aiLevel).dFollowTime) * FPSCtrl.FPS,
                 -1,
                 float.Parse(MyInfoData.getAIHurtConfigure(aiLevel).value),
                 float.Parse(MyInfoData.getAIBattleConfigure(aiLevel).Y),
                 float.Parse(MyInfoData.getAIBattleConfigure(aiLevel).X)
                 );
            // Advanced after each AI, so the next AI tank gets the next sequence number.
            index++;
            // The per-level addExp value is parsed and stored as the tank's automatic experience
            // gain.
            game.AddAutoAddExp(float.Parse(MyInfoData.getAIInfoConfigure(aiLevel).addExp));
            game.AddAIBattleType(AIBattleType.none);
            game.AddAIStatusInBattle(AIStatusInBattle.none);
            // A new scene object is created for every AI as its target marker and named from its
            // ID, so ID 305 gives "305target".
            GameObject target = new GameObject();
            target.name = id.ToString() + "target";
            target.transform.position = position;
            game.AddAITarget(target.transform);
            // Each call to the name configuration supplies both the display name and the country
            // flag.
            nameComfig = MyInfoData.getNameConfigure();
            game.AddName(nameComfig.RangeName);
            game.AddFlag(nameComfig.Country);
        }
        else
        {
            // Falls back to "MyName" when the player has no stored name.
            if (PlayerInfoSystem.MyName == null)
            {
                game.AddName("MyName");
            }
            else
            {
                game.AddName(PlayerInfoSystem.MyName.ToString());
            }
            // The player's flag is the literal "none".
            game.AddFlag("none");

        }
        
        //角色属性
        GameEntity character = Ctx.game.CreateEntity();
        // The character entity shares the tank's ID and start position and is linked to the tank
        // through the CharacterMove component.
        character.ReplacePosition(position);
        character.AddID(id);
        character.isCharacter = true;
        if (isAI)
        {
            character.isAI = true;
        }
        // The tank holds a reference to its character entity, so both must be destroyed together,
        // as cleanGameObject does.
        game.AddCharacterMove(character);

        game.AddTankDontMove(false);
        game.AddHurtByWho(string.Empty,0);
        // The air-drop distance is parsed from the battle-distance configuration.
        game.AddBattleAirDropDistance(float.Parse(MyInfoData.getBattleDistance().Distance));

    }

    /// <summary>
    /// Listener for the rebuild event and an Inspector context-menu entry.
    /// </summary>
    [ContextMenu("rebuildAI")]
    void rebuildTank(bool istrue)
    {
        // Only a true argument acts; false does nothing.
        if (istrue)
        {
            if (MainMenuUICtrl.isChristmasModle)
            {
                // In Christmas mode each rebuild first reports a play to the analytics singleton.
                Singleton<GameAnalysticCtrl>.Instance.GA_PlaychristmasModle();
            }
            // Reruns the full player-then-AI spawn sequence. The index field is not reset, so AI
            // numbering continues from the previous round.
            StartCoroutine(waitInitAi());
        }
    }
    /// <summary>
    /// Marks every tank, character and shell entity for destruction, using the groups cached in
    /// Awake.
    /// </summary>
    [ContextMenu("cleanUP")]
    void cleanGameObject()
    {
        // GetEntities returns an array snapshot, so changing flags while looping does not disturb
        // the iteration.
        foreach (GameEntity tankEntity in tanks.GetEntities())
        {
            tankEntity.isDestroy = true;
        }
        foreach (GameEntity charactersEntity in tankcharacter.GetEntities())
        {
            charactersEntity.isDestroy = true;
        }
        foreach (GameEntity shellEntity in shells.GetEntities())
        {
            shellEntity.isDestroy = true;
        }
    }
    /// <summary>
    /// These groups are assigned in Awake, so cleanGameObject needs Awake to have run first.
    /// </summary>
    IGroup<GameEntity> tanks;
    IGroup<GameEntity> shells;


    IGroup<GameEntity> tankcharacter;
}
