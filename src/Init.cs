/*
 * Boots the game's long-lived systems and forwards app lifecycle events to them. Awake runs each
 * system's Init in a fixed order, schedules PauseOtherMusic, and creates persistent TenJinsdk and
 * FirebaseLogEvent objects if none exist; Start then calls TankFreeManager.StartInit and sets
 * isInit, after which later Init instances skip both. Losing focus and quitting call the same
 * shutdown hooks, while regaining focus refreshes offline time.
 */
using UnityEngine;

/// <summary>
/// 初始化
/// </summary>
public class Init : MonoSingleton<Init>
{
    /// <summary>
    /// Static, so it is shared by every Init instance; only Start sets it.
    /// </summary>
    static bool isInit = false;
 
    void Awake()
    {
        if (isInit) {

            return;

        }
        MyInfoData.Init();
        if (Singleton<GameAnalysticCtrl>.Instance != null)
        {
        }
        Singleton<PlayerInfoSystem>.Instance.Init();
        Singleton<PlayerBufferCtrl>.Instance.Init();
        MonoSingleton<UITweenTool>.Instance.Init();
        MonoSingleton<SubscriptionCtrl>.Instance.Init();
        MonoSingleton<UnityStoreKitMgr>.Instance.Init();
        InterChangeToVedio.Instace.Init();
        MonoSingleton<RewardManager>.Instance.Init();
        Singleton<TankFreeManager>.Instance.Init();
        Singleton<TankUpgradeManager>.Instance.Init();
        Singleton<OfflineRewardMgr>.Instance.Init();
        Singleton<TaskMgr>.Instance.Init();
        MonoSingleton<MuteSwitchDetector>.Instance.Init();
        // Runs 1.5 seconds later through Unity's string-based Invoke, so the method name must stay
        // PauseOtherMusic.
        Invoke("PauseOtherMusic", 1.5f);

        if (UserAttribute.  _instance != null)
        {
            Debug.LogError("UserAttribute init");
        }
        // Checking first avoids duplicate SDK objects; DontDestroyOnLoad keeps the created ones
        // across scene loads.
        if(FindObjectOfType<TenJinsdk>()==null){
        GameObject obj = new GameObject("tenjinSDk");
        obj.AddComponent<TenJinsdk>();
        GameObject.DontDestroyOnLoad (obj);
        }
        if(FindObjectOfType<FirebaseLogEvent>()==null){
        GameObject firebaseObj = new GameObject("FirebaseLogEvent");
        firebaseObj.AddComponent<FirebaseLogEvent>();
        GameObject.DontDestroyOnLoad (firebaseObj);
        }
    }
    
    void PauseOtherMusic()
    {
        FirebaseLogEvent.PauseOtherAppMusic();

    }
    void Start()
    {

        if (isInit)
        {
            return;
        }
        // Runs after this object's Awake, so the managers set up there are ready.
        Singleton<TankFreeManager>.Instance.StartInit();
        FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("a");
        isInit = true;
    }




    void OnApplicationFocus(bool focus)
    {
        // Mobile apps can be closed while in the background, so state is saved on focus loss as
        // well as on quit.
        if (!focus)
        {
            Singleton<PlayerBufferCtrl>.Instance.OnDestroy();
            InterChangeToVedio.Instace.OnCloseGame();
            Singleton<GameAnalysticCtrl>.Instance.OnCloseGame();
            Singleton<TankFreeManager>.Instance.OnCloseGame();
            Singleton<OfflineRewardMgr>.Instance.OnCloseGame();
            Singleton<TankUpgradeManager>.Instance.OnCloseGame();
            Singleton<TaskMgr>.Instance.OnCloseGame();
        }
        else {

            Singleton<OfflineRewardMgr>.Instance.RefleshOfflineTime();
        }
    }

    void OnApplicationQuit()
    {
        Singleton<PlayerBufferCtrl>.Instance.OnDestroy();
        InterChangeToVedio.Instace.OnCloseGame();
        Singleton<GameAnalysticCtrl>.Instance.OnCloseGame();
        Singleton<TankFreeManager>.Instance.OnCloseGame();
        Singleton<TankUpgradeManager>.Instance.OnCloseGame();
        Singleton<OfflineRewardMgr>.Instance.OnCloseGame();
        Singleton<TaskMgr>.Instance.OnCloseGame();
        Debug.Log("OnApplicationQuit");
    }
}
