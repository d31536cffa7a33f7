/*
 * Holds the player's saved game state in one lazily created GameObject component and writes each
 * change to the ES2 save store right away. Most plain properties share one pattern: the setter
 * updates a backing field, saves it under a fixed key, then invokes a static UnityEvent so
 * listeners can react. Currencies, tank ownership, free-play counts, the selected tank and
 * graphics options are UniRx ReactiveProperty values that static helpers change and then save.
 * Init runs once from the Instance getter. It loads saved keys or falls back to defaults and
 * config data, building the free-play table first, then ownership, then the selected tank, because
 * each step reads the previous one. Rating state is kept in PlayerPrefs instead of ES2.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UniRx;


public class GlobalPersistanceData:MonoBehaviour
{
	#region 视频复活
	/// <summary>
	/// The event carries the new revive state. It is static, so listeners can subscribe before the
	/// singleton exists.
	/// </summary>
	public class ReviveVideo : UnityEvent <ReviveType>{}
	public static ReviveVideo reviveVideoEvt = new ReviveVideo ();
	private ReviveType _reviveVideo;
	public ReviveType reviveVideo {
		get{ return _reviveVideo;}
		set 
		{
			// The store is written before the event fires, so a listener that reloads from ES2
			// sees the new value.
			_reviveVideo = value;
			ES2.Save<ReviveType> (_reviveVideo, "reviveVideo");
			reviveVideoEvt.Invoke (_reviveVideo);
		}
	}
	#endregion
	#region 单例
	/////////////单例////////////////////// 
	private static GlobalPersistanceData _instance;
	/// <summary>
	/// _instance is assigned before Init runs. Calls to Instance inside Init therefore return the
	/// half-built object instead of creating a second one.
	/// </summary>
	public static GlobalPersistanceData Instance 
	{
		get 
		{
			if (_instance == null) 
			{
				// A new GameObject is created because the component is not expected to be in the
				// scene. If the object is destroyed, the next read creates and initialises a fresh
				// copy.
				GameObject obj = new GameObject("GlobalPersistanceData");
				_instance = obj.AddComponent<GlobalPersistanceData> ();
				_instance.Init ();
			}
			return _instance;
		}
	}
	#endregion

	public static float xlength = 80f;
	public static float ylength = 80f;
	public int tankScenes;
	public static bool isGuidance;
	 
	 #region 游戏局数
	public enum GameMode
	{
		Endless,
		HighLevel,
		MidLevel,
		GuidancePlayer,
	}
	/// <summary>
	/// The mode is static and never saved, so every launch starts in Endless.
	/// </summary>
	public static GameMode CurrentGameMode = GameMode.Endless;
	////////////游戏局数//////////////
	public class GameCountEvent: UnityEvent <int>{}
	public static  GameCountEvent gameCountEvt = new GameCountEvent();

	private int _gameCount;
	/// <summary>
	/// Init assigns this through the setter, so the stored count is written back and the event
	/// fires once at startup.
	/// </summary>
	public int gameCount {
		get{ return _gameCount;}
		set 
		{
			_gameCount = value;
			ES2.Save<int> (_gameCount, "gameCount");
			gameCountEvt.Invoke (_gameCount);
		}
	}
	#endregion
	//视频领取道具时间
	#region 视频剩余时间
	#region 视频剩余时间－金币
	public class VideoCoinTimeEvent: UnityEvent <string>{}
	public static  VideoCoinTimeEvent videoCoinTimeEvt = new VideoCoinTimeEvent();

	private string _videoCoinTime;
	/// <summary>
	/// The value is kept as a string in both the field and the store, and the getter parses it on
	/// each read. Listeners receive the string form, for example 12.5 arrives as "12.5".
	/// </summary>
	public double videoCoinTime 
	{
		// The field is null until the setter runs, which Init always does, so reads are expected
		// only after initialisation.
		get { return  double.Parse( _videoCoinTime);}
		set
		{
			_videoCoinTime = value.ToString ();
			ES2.Save<string> (_videoCoinTime, "VideoCoinTime");
			videoCoinTimeEvt.Invoke (_videoCoinTime);
		}
	}
	#endregion
	#region 视频剩余时间－宝石
	public class VideoGemTimeEvent: UnityEvent <string>{}
	public static  VideoGemTimeEvent videoGemTimeEvt = new VideoGemTimeEvent();
	private string _videoGemTime;
	/// <summary>
	/// Uses the same string round trip as videoCoinTime, under its own key and event.
	/// </summary>
	public double videoGemTime
	{
		get { return  double.Parse( _videoGemTime);}
		set
		{
			_videoGemTime = value.ToString ();
			ES2.Save<string> (_videoGemTime, "VideoGemTime");
			videoGemTimeEvt.Invoke (_videoGemTime);
		}
	}
	#endregion
	#endregion
	////////////游戏道具//////////////////
	//////Health////////
	#region 游戏道具-医护
	public class HealthPropsModleClass: UnityEvent <string>{}
	public static HealthPropsModleClass healthPropsModleEvent = new HealthPropsModleClass();
	private string _healthPropsModle;
	/// <summary>
	/// Each item property holds a string mode tag. Init sets it to "num1" when nothing is saved.
	/// </summary>
	public string healthPropsModle 
	{
		get{return _healthPropsModle;}
		set
		{
			_healthPropsModle = value;
			ES2.Save <string> (_healthPropsModle, "healthPropsModle");
			healthPropsModleEvent.Invoke (_healthPropsModle);
		}
	}
	#endregion
	//////Grass///////////////
	#region 游戏道具-地雷
	public class GrassPropsModleClass: UnityEvent <string>{}
	public static GrassPropsModleClass grassPropsModleEvent = new GrassPropsModleClass();

	private string _grassPropsModle;
	public string grassPropsModle
	{
		get{return _grassPropsModle;}
		set
		{
			_grassPropsModle = value;
			ES2.Save <string> (_grassPropsModle, "grassPropsModle");
			grassPropsModleEvent.Invoke (_grassPropsModle);
		}
	}
	#endregion
	//////Brambles//////
	#region 游戏道具-坚壳
	public class BramblesPropsModleClass: UnityEvent <string>{}
	public  static BramblesPropsModleClass bramblesPropsModleEvent = new BramblesPropsModleClass();
	private string _bramblesPropsModle;
	public string bramblesPropsModle
	{
		get{ return _bramblesPropsModle;}
		set
		{
			_bramblesPropsModle = value;
			ES2.Save <string> (_bramblesPropsModle, "bramblesPropsModle");
			bramblesPropsModleEvent.Invoke (_bramblesPropsModle);
		}
	}
	#endregion
	//////Mine//////////
	#region 游戏道具-燃油
	public class MinePropsModleClass: UnityEvent <string>{}
	public static MinePropsModleClass minePropsModleEvent = new MinePropsModleClass();
	private string _minePropsModle;
	public string minePropsModle
	{
		get{ return _minePropsModle;}
		set
		{
			_minePropsModle = value;
			ES2.Save <string> (_minePropsModle, "minePropsModle");
			minePropsModleEvent.Invoke (_minePropsModle);
		}
	}
	#endregion
	/////MoreAttackProps/////////
	#region 游戏道具-4导弹
	public class MoreAttackPropsModleClass: UnityEvent <string>{}
	public static MoreAttackPropsModleClass moreAttackPropsModleEvent = new MoreAttackPropsModleClass();
	private string _MoreAttackPropsModle;
	public string MoreAttackPropsModle
	{
		get{ return _MoreAttackPropsModle;}
		set
		{
			_MoreAttackPropsModle = value;
			ES2.Save <string> (_MoreAttackPropsModle, "MoreAttackPropsModle");
			moreAttackPropsModleEvent.Invoke (_MoreAttackPropsModle);
		}
	}
	#endregion
	#region 游戏道具-mid是否解锁
	////////游戏道具-mod是否解锁//////
	public class MidModleUnLockClass: UnityEvent <bool>{}
	public static MidModleUnLockClass MidModleUnLockEvent = new MidModleUnLockClass();
	private bool _MidModleUnLock;
	/// <summary>
	/// Init restores this from the save, or false when absent, and fires the event either way.
	/// </summary>
	public bool MidModleUnLock
	{
		get { return _MidModleUnLock;}
		set
		{ 
			_MidModleUnLock = value;
			ES2.Save <bool> (_MidModleUnLock, "MidModleUnLock");
			MidModleUnLockEvent.Invoke (_MidModleUnLock);
		}
	}
	#endregion
	#region 游戏道具-hight是否解锁
	/////////游戏道具-Hight是否解锁//////
	public class HightModleUnLockClass: UnityEvent <bool>{}
	public static HightModleUnLockClass HightModleUnLockEvent = new HightModleUnLockClass();
	private bool _HightModleUnLock;
	/// <summary>
	/// Init overwrites this with true on every launch, so a saved false never survives a restart.
	/// </summary>
	public bool HightModleUnLock
	{
		get { return _HightModleUnLock;}
		set
		{ 
			_HightModleUnLock = value;
			ES2.Save <bool> (_HightModleUnLock, "HightModleUnLock");
			HightModleUnLockEvent.Invoke (_HightModleUnLock);
		}
	}
	#endregion
	#region 游戏基本设置
	////////游戏基本设置//////////////
	#region SoundEffect
	//////SoundEffect//////////////
	public class SFXVolumeEventClass: UnityEvent <float>{}
	public static SFXVolumeEventClass SFXVolumeEvent = new SFXVolumeEventClass();
	private float _SFXVolume;
	/// <summary>
	/// Init defaults this to 1 when nothing is saved. The value is forwarded unchanged with no
	/// range check.
	/// </summary>
	public float SFXVolume 
	{
		get { return _SFXVolume;}
		set
		{
			_SFXVolume = value;
			ES2.Save <float> (_SFXVolume, "SFXVolume");
			SFXVolumeEvent.Invoke (_SFXVolume);
		}
	}

	#endregion
	#region UseLeftHanded
	/////////UseLeftHanded//////////////////////
	private bool _UseLeftHanded;
	/// <summary>
	/// Unlike its neighbours, this setter saves the value but raises no event, so a change reaches
	/// only code that reads the property.
	/// </summary>
	public bool UseLeftHanded
	{
		get { return _UseLeftHanded;}
		set 
		{
			_UseLeftHanded = value;
			ES2.Save <bool> (_UseLeftHanded, "UseLeftHanded");
		}
	}
	#endregion
	#endregion
	#region 评分状态
	public static bool IsRate
	{
		// PlayerPrefs stores the flag as an int: 1 means true, and a missing key or any other
		// number reads as false.
		get { return  PlayerPrefs.HasKey("IsRate") && PlayerPrefs.GetInt("IsRate") == 1; }
		set { PlayerPrefs.SetInt("IsRate", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}
	/// <summary>
	/// The long is stored as a string because PlayerPrefs has no long type. A missing key returns
	/// 0.
	/// </summary>
	public static long LastShowRateTime
	{
		get
		{
			if (PlayerPrefs.HasKey("LastShowRateTime"))
			{
				// This throws if the stored text is not a valid long.
				return long.Parse(PlayerPrefs.GetString("LastShowRateTime"));				
			}
			return 0;
		}
		set
		{
			// Concatenating with string.Empty turns the number into its decimal text, for example
			// 1700 becomes "1700".
			PlayerPrefs.SetString("LastShowRateTime", value + string.Empty);
			PlayerPrefs.Save();
		}
	}
	#endregion
	#region 选择坦克
	/////////////选择坦克////////////////
	public static ReactiveProperty<int> MyCurrentTankID {get;private set;}
	/// <summary>
	/// MyCurrentTankID is created only inside Init, but the ContainsKey check reads Instance first,
	/// so initialisation has happened before the property is used. Unknown IDs are ignored
	/// silently.
	/// </summary>
	public static void SetMyCurrentTankID(int id)
	{
		if (!Instance.AllTanks.ContainsKey(id))
			return;
		Debug.LogError ("选用坦克 " + id );
		MyCurrentTankID.Value = id;
		// Only the ID is saved. Init falls back to 1003 if the saved tank is later missing from
		// AllTanks.
		ES2.Save<int> (MyCurrentTankID.Value, "SelectedTank");
	}
	#endregion
	#region 解锁坦克
	///////////////解锁坦克///////////
	public class TankCommodity
	{
		/// <summary>
		/// Owned is reactive so UI bound to a tank updates when it is unlocked.
		/// </summary>
		public int ID;
		public ReactiveProperty<bool> Owned {get;private set;}
		public TankCommodity(int id,bool owned)
		{
			this.ID = id;
			this.Owned = new ReactiveProperty<bool>(owned);
		}

	}
	public Dictionary<int,TankCommodity> AllTanks {get;private set;}
	/// <summary>
	/// The id must already be a key in AllTanks, because the indexer is used directly.
	/// GetTankCommodity adds missing IDs.
	/// </summary>
	public static void UnlockTank(int id)
	{
		GA_Ctrl.unlocktank(id, true);
		Instance.AllTanks [id].Owned.Value = true;
		//------------------------------
		Dictionary<int,bool> tmpDict =  new Dictionary<int, bool> ();
		foreach (KeyValuePair<int, GlobalPersistanceData.TankCommodity> item in Instance.AllTanks) 
		{
			tmpDict.Add (item.Key, GlobalPersistanceData.Instance.AllTanks [item.Key].Owned.Value);

		}
		ES2.Save<int,bool> (tmpDict, "AllTanks");
		// These flags are raised only here, not in UnlockTank111, which saves ownership in the
		// same way.
		OfflineRewardMgr.isGetNewTank.Value = true;
		TankUpgradeManager.isShowPoint.Value = true;
	}
	#endregion
	#region unlock test

	public static void UnlockTank111(int id)
	{		
		GA_Ctrl.unlocktank(id,true);
		Instance.AllTanks [id].Owned.Value = true;
		//------------------------------
		Dictionary<int,bool> tmpDict =  new Dictionary<int, bool> ();
		foreach (KeyValuePair<int, GlobalPersistanceData.TankCommodity> item in Instance.AllTanks) 
		{
			tmpDict.Add (item.Key, GlobalPersistanceData.Instance.AllTanks [item.Key].Owned.Value);

		}
		ES2.Save<int,bool> (tmpDict, "AllTanks");
	}
	#endregion test
	/// <summary>
	/// An unknown ID is added as unowned in memory only. It reaches the save the next time an
	/// unlock writes the full table.
	/// </summary>
	public static TankCommodity GetTankCommodity(int id)
	{
		if(!Instance.AllTanks.ContainsKey(id))
			Instance.AllTanks.Add(id,new TankCommodity(id,false));
		return Instance.AllTanks[id];
	}

	#region 上阵坦克次数
	///////////上阵坦克次数//////////////
    public class TankFree
    {
        public int ID;
        public ReactiveProperty<int> free { get; private set; }
        public TankFree(int id, int free)
        {
            this.ID = id;
            this.free = new ReactiveProperty<int>(free);
        }

    }

	public Dictionary<int,TankFree> allTanksFree {get;private set;}
	/// <summary>
	/// As with unlocking, the new count is applied to an existing entry and then the full id→count
	/// table is saved under "allTankFree".
	/// </summary>
	public static void setTankFree(int id, int value)
	{
		GA_Ctrl.useFree(id,true);
		Instance.allTanksFree [id].free.Value = value;
		Dictionary < int, int> tmpDict = new Dictionary<int, int> ();
		foreach (KeyValuePair < int, TankFree > item in Instance.allTanksFree) {
			tmpDict.Add(item.Key,item.Value.free.Value);
		}
		ES2.Save<int,int> (tmpDict, "allTankFree");
	}
	/// <summary>
	/// A missing ID is created with a count of 1 and is not saved until setTankFree runs.
	/// </summary>
	public static TankFree getTankFree(int id)
	{
		if (!Instance.allTanksFree.ContainsKey (id)) {
			Instance.allTanksFree.Add (id, new TankFree (id, 1));
		}
		return Instance.allTanksFree [id];
	}
	#endregion
	#region 宝石

		/////////////////////宝石///////////
	public ReactiveProperty<int> MyGem {get;private set;}
	/// <summary>
	/// No lower bound is applied, so a negative addCount reduces the balance directly.
	/// </summary>
	public static void AddGem(int addCount)
	{
		Instance.MyGem.Value+= addCount;
		ES2.Save<int> (Instance.MyGem.Value, "MyGem");
	}
	/// <summary>
	/// The cost is taken only when it is fully affordable. For example, with 50 gems a cost of 30
	/// leaves 20 and returns true, while a cost of 60 logs, leaves 50 and returns false.
	/// </summary>
	public static bool CostGem(int CostCount)
	{
		if(Instance.MyGem.Value >= CostCount)
		{
			Instance.MyGem.Value -= CostCount;
			ES2.Save<int> (Instance.MyGem.Value, "MyGem");
			return true;
		}
		Debug.LogError ("当前宝石不够");
		return false;
	}

	public static int GetGemCount()
	{
		return Instance.MyGem.Value ;
	}
	#endregion
	#region 金币
	/////////////////////金币///////////
	public ReactiveProperty<int> MyCoin {get;private set;}
	/// <summary>
	/// Besides updating the balance, this adds the amount to the achievement total and shows the
	/// coin tip when an achievement controller is present.
	/// </summary>
	public static void AddCoin(int addCount)
	{
		Instance.MyCoin.Value += addCount;
		ES2.Save<int> (Instance.MyCoin.Value, "MyCoin");
		MyAchievementData.AddMyReciveCoinCount (addCount);
		if (AchievementGameCtrl.instance != null) {
			AchievementGameCtrl.instance.ShowTip ("积累金币");
		}

	}

	/// <summary>
	/// This replaces the balance instead of adding to it, and ignores zero or negative values. For
	/// example, ResumeGem(0) keeps the current gems.
	/// </summary>
	public static void ResumeGem(int value)
	{
		if (value <= 0) { return; }
		Instance.MyGem.Value = value;
		ES2.Save<int> (value, "MyGem");
	}
	public static void ResumeCoin(int value)
	{
		if (value <= 0) { return; }
		Instance.MyCoin.Value = value;
		ES2.Save<int> (value, "MyCoin");
	}


	/// <summary>
	/// Works like CostGem but does not log when the player cannot afford the cost.
	/// </summary>
	public static bool CostCoin(int CostCount)
	{
		if(Instance.MyCoin.Value >= CostCount)
		{
			Instance.MyCoin.Value -= CostCount;
			ES2.Save<int> (Instance.MyCoin.Value, "MyCoin");
			return true;
		}
		return false;
	}

	public static int GetCoinCount()
	{
		return Instance.MyCoin.Value;
	}

	#endregion
	#region 语言
	//语言
	public class CurrentLanguageChange: UnityEvent<Language>{}
	public static CurrentLanguageChange CurrentLanguageChangeEvent = new CurrentLanguageChange();
	/// <summary>
	/// Language.none marks "not resolved yet". The getter resolves the language once and caches it
	/// for the rest of the session.
	/// </summary>
	private static Language _CurrentLanguage = Language.none;
	private static Language CurrentLanguage
	{
		get 
		{  
			if (_CurrentLanguage == Language.none) 
			{
				// A saved choice takes priority over the device language. The device language is
				// only a fallback and is not saved here.
				if (ES2.Exists ("Language")) {
					_CurrentLanguage = ES2.Load<Language> ("Language");
				} else {
					SystemLanguage lang = Application.systemLanguage;

					switch (lang) {
					// Both the generic Chinese value and ChineseSimplified map to CNSimple. Any
					// language not listed falls through to English.
					case SystemLanguage.Chinese:
						_CurrentLanguage = Language.CNSimple;
						break;
					case SystemLanguage.Japanese:
						_CurrentLanguage = Language.Japanese;
						break;
					case SystemLanguage.English:
						_CurrentLanguage = Language.English;
						break;
					case SystemLanguage.German:
						_CurrentLanguage = Language.German;
						break;
					case SystemLanguage.Korean:
						_CurrentLanguage = Language.Korean;
						break;
					case SystemLanguage.Danish:
						_CurrentLanguage = Language.Danish;
						break;
					case SystemLanguage.Portuguese:
						_CurrentLanguage = Language.Portuguese;
						break;
					case SystemLanguage.French:
						_CurrentLanguage = Language.French;
						break;
					case SystemLanguage.Russian:
						_CurrentLanguage = Language.Russian;
						break;
					case SystemLanguage.ChineseSimplified:
						_CurrentLanguage = Language.CNSimple;
						break;
					case SystemLanguage.ChineseTraditional:
						_CurrentLanguage = Language.CNTrad;
						break;
					case SystemLanguage.Swedish:
						_CurrentLanguage = Language.Swedish;
						break;
					case SystemLanguage.Thai:
						_CurrentLanguage = Language.Thai;
						break;
					case SystemLanguage.Arabic:
						_CurrentLanguage = Language.Arabic;
						break;
					default:
						_CurrentLanguage = Language.English;
						break;
					}
				}
			}
			return _CurrentLanguage; 
		}
		set
		{ 
			_CurrentLanguage = value;	
		}
	}


	/// <summary>
	/// The order matters: the cache is updated first, then the choice is saved, then the event
	/// fires, so listeners calling GetCurrentLanguage get the new value.
	/// </summary>
	public static void SetCurrentLanguage(Language lang)
	{
		FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("y");
		CurrentLanguage = lang;
		ES2.Save<Language> (CurrentLanguage, "Language");
		CurrentLanguageChangeEvent.Invoke (CurrentLanguage);
	}
	public static Language GetCurrentLanguage()
	{
		return CurrentLanguage;
	}
	/// <summary>
	/// This is an Inspector context-menu helper. It reads the save directly, without using the
	/// cached language.
	/// </summary>
	[ContextMenu("获取语言")]
	public void getLanguaget()
	{
		Language lang = ES2.Load<Language> ("Language");
		Debug.LogError ("l " + lang.ToString ());
	}
	#endregion
	#region 技能相关
	//技能
	public class SkillData
	{
		public string SkillName;
		public ReactiveProperty<int> SkillLevel {get;private set;}
		public SkillTypeEnum SkillType;
		/// <summary>
		/// The skill name doubles as the ES2 key, so each skill's level is saved and loaded under
		/// its own name. An unsaved skill starts at 1.
		/// </summary>
		public SkillData(string skillName,SkillTypeEnum _skillType)
		{
			this.SkillType = _skillType;
			int level = 1;
			if (ES2.Exists (skillName))
				level = ES2.Load<int> (skillName);	 
			else 
				level = 1;
			this.SkillName = skillName;
			this.SkillLevel = new ReactiveProperty<int> (level);
		}
		public void UpGradeLevel()
		{
			// Levels stop at 10: at exactly 10 the method logs and returns without saving.
			if (SkillLevel.Value == 10) {
				Debug.LogError ("技能不可以超过10级");
				return;
			}
			SkillLevel.Value++;
			ES2.Save<int> (SkillLevel.Value, SkillName);
		}
	}
	public Dictionary<SkillTypeEnum ,  SkillData > SkillDataDict = new Dictionary<SkillTypeEnum ,  SkillData > ();
	/// <summary>
	/// This throws for a skill type that Init did not add. Init adds only Charge, Shield, SpeedUp
	/// and xuliFire.
	/// </summary>
	public static int GetSkillLevel(SkillTypeEnum skilltype)
	{
		return Instance.SkillDataDict [skilltype].SkillLevel.Value;
	}
	#endregion
	#region 坦克Mesh显示方案
	public ReactiveProperty<TankMeshShadowEnum> TankMeshShow {get;private set;}
	/// <summary>
	/// Both this and setVFXType are also called at the end of Init, so the current value is always
	/// written back on launch.
	/// </summary>
	public static void setTankMeshShow(TankMeshShadowEnum type)
	{
		Instance.TankMeshShow.Value = type;
		ES2.Save<TankMeshShadowEnum> (Instance.TankMeshShow.Value, "TankMeshShow");
	}
	public static TankMeshShadowEnum getTankMeshShow()
	{
		return Instance.TankMeshShow.Value;
	}
	#endregion
	#region 特效类型
	public ReactiveProperty<VFXEnum> VFXType {get;private set;}
	public static void setVFXType(VFXEnum type)
	{
		Instance.VFXType.Value = type;
		ES2.Save<VFXEnum> (Instance.VFXType.Value, "VFXType");
	}
	public static VFXEnum getVFXType()
	{
		return Instance.VFXType.Value;
	}
	#endregion

	/// <summary>
	/// The order here is required. Skills and currencies come first, then free-play counts from the
	/// save plus config, then ownership keyed from those counts, then the selected tank checked
	/// against ownership, and finally the evented properties, whose setters save again and fire
	/// events.
	/// </summary>
	void Init () 
	{
		#region 技能初始化
		SkillDataDict.Add(SkillTypeEnum.Charge,new SkillData("Charge",SkillTypeEnum.Charge));
		SkillDataDict.Add(SkillTypeEnum.Shield,new SkillData("Shield",SkillTypeEnum.Shield));
		SkillDataDict.Add(SkillTypeEnum.SpeedUp,new SkillData("SpeedUp",SkillTypeEnum.SpeedUp));
		SkillDataDict.Add(SkillTypeEnum.xuliFire,new SkillData("xuliFire",SkillTypeEnum.xuliFire));
		#endregion
		#region 宝石和金币初始化
	
		int gemCount = 0;
		if (ES2.Exists ("MyGem"))
			gemCount = ES2.Load<int> ("MyGem");
		else
			gemCount = 0;
		MyGem = new ReactiveProperty<int>(gemCount);
	

		int coinCount = 0;
		if (ES2.Exists ("MyCoin"))
			coinCount = ES2.Load<int> ("MyCoin");
		else
			coinCount = 0;
		MyCoin = new ReactiveProperty<int> (coinCount);
	

		// Saved counts win. Config entries that are missing from the save are added with their
		// configured freePlay. For example, a save of {1003:0} with config rows 1003→1 and 1005→2
		// gives {1003:0, 1005:2}.
		if (ES2.Exists ("allTankFree")) {
			Dictionary < int, int> tmpDict = new Dictionary<int, int> ();
			tmpDict = ES2.LoadDictionary < int, int> ("allTankFree");
			Instance.allTanksFree = new Dictionary< int,  TankFree>();
			foreach (KeyValuePair< int, int> item in tmpDict) {
				Instance.allTanksFree.Add (item.Key, new TankFree (item.Key, item.Value));
			}
			for (int i = 0; i < MyInfoData.gameData._FreePlayConfigure.Length; i++) {
				// Config IDs and counts are strings parsed with int.Parse, so malformed config
				// data throws here.
				if (!Instance.allTanksFree.ContainsKey (int.Parse( MyInfoData.gameData._FreePlayConfigure [i].tankID))) {
					Instance.allTanksFree.Add (int.Parse( MyInfoData.gameData._FreePlayConfigure [i].tankID), new TankFree (int.Parse( MyInfoData.gameData._FreePlayConfigure [i].tankID), int.Parse( MyInfoData.gameData._FreePlayConfigure [i].freePlay)));
				}
			}

		} else {
			List < TankFree > tmpList = new List< TankFree> ();
			for (int i = 0; i < MyInfoData.gameData._FreePlayConfigure.Length; i++) {
				tmpList.Add (new TankFree (int.Parse( MyInfoData.gameData._FreePlayConfigure [i].tankID), int.Parse( MyInfoData.gameData._FreePlayConfigure [i].freePlay)));
			}
			Instance.allTanksFree = new Dictionary< int,  TankFree>();
			foreach (TankFree item in tmpList) {
				Instance.allTanksFree.Add (item.ID, item);
			}
		}

		// Saved ownership is kept. Any tank that appears only in the free-play table is added as
		// unowned, so both tables cover the same IDs.
		if (ES2.Exists ("AllTanks"))
		{
			Dictionary<int , bool> tmpDict = new Dictionary<int, bool> ();
			tmpDict = ES2.LoadDictionary < int, bool> ("AllTanks");
			Instance.AllTanks = new Dictionary<int, TankCommodity> ();
			foreach (KeyValuePair<int, bool> item in tmpDict) {
				Instance.AllTanks.Add(item.Key,new GlobalPersistanceData.TankCommodity(item.Key,item.Value));
			}
			foreach (int item in Instance.allTanksFree.Keys) 
			{
				if (!Instance.AllTanks.ContainsKey (item)) {
					Instance.AllTanks.Add (item, new TankCommodity (item, false));


				}
			}
		}
		else
		{
			List<TankCommodity> tmpList = new List<TankCommodity> ();
			foreach (int item in Instance.allTanksFree.Keys) 
			{
				// On a first launch, only tank 1003 starts owned, and it is also the fallback
				// selection below.
				if (item == 1003) {
					tmpList.Add (new TankCommodity (item, true));
				} else {
					tmpList.Add (new TankCommodity (item, false));
				}
			}
			AllTanks = new Dictionary<int, TankCommodity> ();
			foreach (TankCommodity item in tmpList) {
				AllTanks.Add (item.ID, item);
			}

		}

		int usingID = 0;
		if (ES2.Exists ("SelectedTank")) {
			usingID = ES2.Load<int> ("SelectedTank");
			// A saved selection that no longer exists in AllTanks is replaced with 1003.
			if (!AllTanks.ContainsKey (usingID)) {
				usingID = 1003;
			}
		}
		else
		{
			usingID = 1003;
		}
		MyCurrentTankID = new ReactiveProperty<int> (usingID);


        #endregion

        #region 游戏数据初始化
        if (ES2.Exists ("reviveVideo")) {
			reviveVideo =  ES2.Load<ReviveType> ("reviveVideo");
			// Any saved state other than normal is turned into clickNotDone, so an unfinished
			// revive does not carry into the new session unchanged.
			if (reviveVideo != ReviveType.normal) {
				reviveVideo = ReviveType.clickNotDone;
			}
		}
		else
			reviveVideo = ReviveType.normal;
        




        #region 游戏局数
        { //游戏局数
			if (ES2.Exists ("gameCount"))
				gameCount = ES2.Load<int> ("gameCount");
			else 
				gameCount = 0;
		} 
		#endregion
		#region 视频剩余时
		{//视频剩余时间
			#region 宝石
			// The stored string is parsed here and converted back to a string by the setter, so it
			// is re-saved in its normalised text form.
			if (ES2.Exists ("VideoGemTime"))
				videoGemTime = double.Parse(ES2.Load<string> ("VideoGemTime"));
			else
				videoGemTime = 0;
			#endregion
			#region 金币
			if (ES2.Exists ("VideoCoinTime"))
				videoCoinTime = double.Parse( ES2.Load<string> ("VideoCoinTime"));
			else
				videoCoinTime = 0;
			#endregion
		}
		#endregion
		#region 游戏道具
		{
			#region 医护
			// Each item's mode tag is either restored from the save or reset to "num1", and its
			// event fires in both cases.
			if (ES2.Exists ("healthPropsModle"))
				healthPropsModle = ES2.Load<string> ("healthPropsModle");
			else 
				healthPropsModle = "num1";
			#endregion
			#region 地雷
			if (ES2.Exists ("grassPropsModle"))
				grassPropsModle = ES2.Load<string> ("grassPropsModle");
			else 
				grassPropsModle = "num1";
			#endregion
			#region 坚壳
			if (ES2.Exists ("bramblesPropsModle"))
				bramblesPropsModle = ES2.Load<string> ("bramblesPropsModle");
			else
				bramblesPropsModle = "num1";
			#endregion
			#region 燃油
			if (ES2.Exists ("minePropsModle"))
				minePropsModle = ES2.Load<string> ("minePropsModle");
			else
				minePropsModle = "num1";
			#endregion
			#region 4导弹
			if (ES2.Exists ("MoreAttackPropsModle"))
				MoreAttackPropsModle = ES2.Load<string> ("MoreAttackPropsModle");
			else
				MoreAttackPropsModle = "num1";
			#endregion
			#region 道具解锁－mid
			if (ES2.Exists ("MidModleUnLock"))
				MidModleUnLock = ES2.Load<bool> ("MidModleUnLock");
			else
				MidModleUnLock = false;
			#endregion

		}
		#endregion
		#region 道具解锁－hight
		// This always unlocks the high mode, whatever was saved before.
		HightModleUnLock = true;
		
		#endregion
		#region sound-controller
		{//声音控制
			if (ES2.Exists ("SFXVolume"))
				SFXVolume = ES2.Load<float> ("SFXVolume");
			else
				SFXVolume = 1;
			
		}
		#endregion
		#region 操作模式
		{//操作模式
			if (ES2.Exists ("UseLeftHanded"))
				UseLeftHanded = ES2.Load<bool> ("UseLeftHanded");
			else
				UseLeftHanded = false;
		}
		#endregion
		#region 时间统计
		{
			// The key acts only as a first-launch marker. Its saved value is never read, and the
			// analytics call happens only while the key is missing.
			if (ES2.Exists ("JoinHomeScreentime")) {
			} else {
				GA_Ctrl.JoinHomeScreentime ();
				ES2.Save<int> (1, "JoinHomeScreentime");
			}
		}

		#endregion
		#region 坦克投影
		{
			if (ES2.Exists ("TankMeshShow")) {
				// The saved choice wins. Otherwise the gameDataSet flag chooses between high and
				// low.
				TankMeshShow = new ReactiveProperty<TankMeshShadowEnum>(((TankMeshShadowEnum)ES2.Load<TankMeshShadowEnum>("TankMeshShow")));
			} else {
				if(MyInfoData.gameDataSet.useTankMeshShadow)
					TankMeshShow = new ReactiveProperty<TankMeshShadowEnum>(TankMeshShadowEnum.high);
				else
					TankMeshShow = new ReactiveProperty<TankMeshShadowEnum>(TankMeshShadowEnum.low);
			}
			setTankMeshShow (TankMeshShow.Value);
		}
		#endregion
		#region 特效类型
		{
			if (ES2.Exists ("VFXType")) {
				VFXType = new ReactiveProperty<VFXEnum> (((VFXEnum)ES2.Load<VFXEnum> ("VFXType")));
			} else {
				// When nothing is saved, the default comes from gameDataSet.vfxEnum.
				VFXType = new ReactiveProperty<VFXEnum> (MyInfoData.gameDataSet.vfxEnum);
			}
			setVFXType (VFXType.Value);
		}
		#endregion


		#endregion
	}

	void Update () 
	{

	}
	/// <summary>
	/// This context-menu entry deletes only the revive key. Other saved data stays in place until
	/// the next launch reloads it.
	/// </summary>
	[ContextMenu("clear")]
	void ClearAll()
	{
		ES2.Delete("reviveVideo");
	}

	/// <summary>
	/// Deleting this key makes the next Init rebuild free-play counts purely from config.
	/// </summary>
	[ContextMenu("删掉")]
	public void clearModle()
	{
		ES2.Delete("allTankFree");
	}
}
