/*
 * Holds the game's configuration tables as one Unity ScriptableObject asset. Each public field is
 * an array of row objects, one array per table, and Unity serializes them all into the asset. The
 * row classes shown with it are [Serializable] and carry only string fields, so every cell is
 * stored as text. Several fields reuse one row type, which means a table's meaning comes from its
 * field, not its type.
 */
using UnityEngine;

/// <summary>
/// As a ScriptableObject, this class is created through ScriptableObject.CreateInstance or loaded
/// as an asset, never with new. Its data lives in the asset rather than on a scene object.
/// </summary>
public class TankGameData : ScriptableObject
{
    /// <summary>
    /// Unity stores each array under its field name, including the leading underscore. Renaming a
    /// field therefore drops the data already saved in existing assets for that table, unless the
    /// old name is mapped. A row class that loses [Serializable] also stops being stored.
    /// </summary>
    public LogicData[] _LogicData;
    /// <summary>
    /// MapConfigure and the BloodConfigure, ExpConfigure, MExpConfigure and Magnet arrays are
    /// independent arrays with no references between rows. A row is reached only by its index
    /// within its own array.
    /// </summary>
    public MapConfigure[] _MapConfigure;
    public BloodConfigure[] _BloodConfigure;
    public ExpConfigure[] _ExpConfigure;
    public MExpConfigure[] _MExpConfigure;
    public Magnet[] _Magnet;
    public UpgradeSkillData[] _UpSkill;
    public MissileConfigure[] _MissileConfigure;
    public ShellConfigure[] _ShellConfigure;
    public ShootGunConfigure[] _ShootGunConfigure;
    public SpeedUpConfigure[] _SpeedUpConfigure;
    public ShieldConfigure[] _ShieldConfigure;
    public XuliFireConfigure[] _XuliFireConfigure;
    public ChargeConfigure[] _ChargeConfigure;
    public AttackConfigure[] _AttackConfigure;
    public CameraConfigure[] _CameraConfigure;
    public DeathExpConfigure[] _DeathExpConfigure;
    public VolumeConfigure[] _VolumeConfigure;
    public SpeedConfigure[] _SpeedConfigure;
    public LockCDConfigure[] _LockCDConfigure;
    public TextConfig[] _TextConfig;
    public ReLoadConfigure[] _ReLoadConfigure;
    public GameOverKillBonusConfigure[] _GameOverKillBonusConfigure;
    public GameOverLevelBonusConfigure[] _GameOverLevelBonusConfigure;
    public AIInfoConfigure[] _AIInfoConfigure;
    public AIAreaConfigure[] _AIAreaConfigure;
    public AIFollowAttackConfigure[] _AIFollowAttackConfigure;
    public AIEscapeConfigure[] _AIEscapeConfigure;
    public AIFindBlood[] _AIFindBlood;
    public AIConfigure[] _AIConfigure;
    public AIInitConfigure[] _AIInitConfigure;
    public AIDelayedLockTimeConfigure[] _AIDelayedLockTimeConfigure;
    public AIHurtConfigure[] _AIHurtConfigure;
    public AIBattleConfigure[] _AIBattleConfigure;
    public NameConfigure[] _NameConfigure;
    public SkillLevelUpCostConfig[] _SkillLevelUpCostConfig;
    public InvincibleConfigure[] _InvincibleConfigure;
    public RendererTimeConfigure[] _RendererTimeConfigure;
    public AchievementKillCountConfigure[] _AchievementKillCountConfigure;
    public AchievementGameCountConfigure[] _AchievementGameCountConfigure;
    public AchievementKillBestCountConfigure[] _AchievementKillBestCountConfigure;
    public AchievementAccLoginDayConfigure[] _AchievementAccLoginDayConfigure;
    public AchievementUsedSkinCountConfigure[] _AchievementUsedSkinCountConfigure;
    public AchievementShootShellCountConfigure[] _AchievementShootShellCountConfigure;
    public AchievementReciveCoinCountConfigure[] _AchievementReciveCoinCountConfigure;
    public ReviveBuffConfigure[] _ReviveBuffConfigure;
    public TankSkinConfigure[] _TankSkinConfigure;
    public SignAwardConfigure[] _SignAwardConfigure;
    public PropsModleHealth[] _PropsModleHealth;
    /// <summary>
    /// The bramble, mine, grass and extra-attack prop rows each carry a HoldOnTime, a MaxCount cap,
    /// and refreshTime and refreshCount strings.
    /// </summary>
    public PropsModleBrambles[] _PropsModleBrambles;
    public PropsModleMine[] _PropsModleMine;
    public PropsModleGrass[] _PropsModleGrass;
    public PropsModleMoreAttack[] _PropsModleMoreAttack;
    /// <summary>
    /// These are three separate gift tables. GiftPackageConfigure rows hold contents and price. The
    /// first-day and another-day rows hold only day-numbered ID strings, plus a Pay string on the
    /// latter.
    /// </summary>
    public GiftPackageConfigure[] _GiftPackageConfigure;
    public GiftPackageFirstDayConfigure[] _GiftPackageFirstDayConfigure;
    public GiftPackageAnotherDayConfigure[] _GiftPackageAnotherDayConfigure;
    public SpikeConfigure[] _SpikeConfigure;
    public TipsByOrder[] _TipsByOrder;
    public TipsByRandom[] _TipsByRandom;
    public TipsTime[] _TipsTime;
    public FreePlayConfigure[] _FreePlayConfigure;
    public AchievementNameConfigure[] _AchievementNameConfigure;
    /// <summary>
    /// In the battle tables, BattleConfigure and BattleDistance hold general values, and
    /// BattleAirdropConfigure holds refresh values. The nine arrays from BattleThrounghConfigure to
    /// BattlePetrifactionConfigure each pair an id with an ActiveSkill string.
    /// </summary>
    public BattleConfigure[] _BattleConfigure;
    public BattleDistance[] _BattleDistance;
    public BattleAirdropConfigure[] _BattleAirdropConfigure;
    public BattleThrounghConfigure[] _BattleThrounghConfigure;
    public BattleReboundConfigure[] _BattleReboundConfigure;
    public BattleViewConfigure[] _BattleViewConfigure;
    public BattleShootRangeConfigure[] _BattleShootRangeConfigure;
    public BattleBulletSpeedConfigure[] _BattleBulletSpeedConfigure;
    public BattleGrassConfigure[] _BattleGrassConfigure;
    public BattleBloodConfigure[] _BattleBloodConfigure;
    public BattleMoreAttackConfigure[] _BattleMoreAttackConfigure;
    public BattlePetrifactionConfigure[] _BattlePetrifactionConfigure;
    /// <summary>
    /// The level tables follow: skins, rewards, experience by kill count and rank, experience per
    /// level, and double kills.
    /// </summary>
    public LevelSkinConfigure[] _LevelSkinConfigure;
    public LevelRewardConfig[] _LevelRewardConfig;
    public LevelExpSkillConfig[] _LevelExpSkillConfig;
    public LevelRankSkillConfig[] _LevelRankSkillConfig;
    public LevelExpConfig[] _LevelExpConfig;
    public DoubleKillConfig[] _DoubleKillConfig;
    public DemoGiftConfig[] _DemoGiftConfig;
    /// <summary>
    /// Seven upgrade tables share TankUpgradeConfig, and the digit in each field name is all that
    /// tells them apart. Another table of this kind needs another field here and its own data in
    /// the asset.
    /// </summary>
    public TankUpgradeConfig[] _Tank1UpgradeConfig;
    public TankUpgradeConfig[] _Tank2UpgradeConfig;
    public TankUpgradeConfig[] _Tank3UpgradeConfig;
    public TankUpgradeConfig[] _Tank4UpgradeConfig;
    public TankUpgradeConfig[] _Tank5UpgradeConfig;
    public TankUpgradeConfig[] _Tank6UpgradeConfig;
    public TankUpgradeConfig[] _Tank7UpgradeConfig;
    /// <summary>
    /// The task, total task and box tables close the asset, and each of their rows starts with an
    /// id string.
    /// </summary>
    public TaskConfig[] _TaskConfigs;
    public TotalTaskConfig[] _TotalTaskConfigs;
    public BoxConfig[] _BoxConfigs;
}
