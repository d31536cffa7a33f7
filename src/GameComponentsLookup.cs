/*
 * Defines the fixed index scheme of the Game entity context. Each of the 160 component kinds gets
 * an integer slot, and two parallel arrays give the display name and the CLR type for every slot.
 * GameContext passes TotalComponents and both arrays to Entitas when it is constructed, and the
 * context sizes each entity's component storage from that count, so any index used with an entity
 * must stay below 160. The constants and the two arrays are kept in step only by position, and
 * nothing checks them against each other at compile time. GameAttribute carries the same context
 * name, "Game", that GameContext gives its ContextInfo.
 */
using System;

/// <summary>
/// Subclasses the Entitas ContextAttribute with the name fixed to "Game", so a component class
/// tagged [Game] is assigned to this context by Entitas code generation. The name must stay equal
/// to the "Game" string that GameContext passes to its ContextInfo.
/// </summary>
public sealed class GameAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {
    /// <summary>
    /// The base constructor stores the context name, and the attribute holds no other state of its
    /// own.
    /// </summary>
    public GameAttribute() : base("Game") {}
}

/// <summary>
/// Lookup data with no behaviour, read by position: index N, componentNames[N] and
/// componentTypes[N] must describe the same component. Inserting, removing or reordering one entry
/// means shifting every later constant and both arrays together. A gap or a mismatch makes an
/// entity store or report a component under the wrong slot.
/// </summary>
public static class GameComponentsLookup {

    /// <summary>
    /// Indices start at 0 and rise by exactly one per constant up to 159, with no gaps or repeats,
    /// so they can index arrays of length TotalComponents directly.
    /// </summary>
    public const int AI = 0;
    public const int AIActionType = 1;
    /// <summary>
    /// The order follows the component type names compared alphabetically without regard to case.
    /// BagCountCDComponent sorts before BagCountComponent because, after the shared "BagCountC", D
    /// comes before o. The same rule puts BattleComfigure (20) ahead of Battle (21), at f versus p,
    /// and HitCollider (72) ahead of Hit (73), at l versus m.
    /// </summary>
    public const int AIBattleType = 2;
    public const int AIConfigure = 3;
    public const int AIStatusInBattle = 4;
    public const int AITarget = 5;
    /// <summary>
    /// This lower-case identifier sits among the AI entries because ordering ignores case: it
    /// follows AITarget, since x comes after t. Its spelling, like xuliFireShell at 159, must be
    /// copied exactly, because componentNames holds the same text and C# names are case-sensitive.
    /// </summary>
    public const int aixuliFireRandomTime = 6;
    public const int Attack = 7;
    public const int AttackRange = 8;
    public const int AttackSpeed = 9;
    public const int AttenuationCoefficient = 10;
    public const int AutoAddExp = 11;
    public const int BagCountCD = 12;
    public const int BagCount = 13;
    public const int BattleActiveSkill = 14;
    public const int BattleAirdrop = 15;
    public const int BattleAirDropctrl = 16;
    public const int BattleAirDropDistance = 17;
    public const int BattleAllTime = 18;
    public const int BattleCallTime = 19;
    /// <summary>
    /// Some component types lack the Component suffix, here CameraDistance and
    /// CameraPositionChangeValue. Their entries in componentNames are the type names unchanged,
    /// while a suffixed type such as CameraComponent at 29 appears as "Camera".
    /// </summary>
    public const int BattleComfigure = 20;
    public const int Battle = 21;
    public const int BattleIndex = 22;
    public const int BattlePetrifaction = 23;
    public const int BattlePropType = 24;
    public const int BattleShowAirDrop = 25;
    public const int BattleValue = 26;
    public const int BattleView = 27;
    public const int BramblesPropSkill = 28;
    public const int Camera = 29;
    public const int CameraDistance = 30;
    public const int CameraPositionChangeValue = 31;
    public const int Character = 32;
    public const int CharacterMove = 33;
    public const int ChargeEffect = 34;
    public const int Charging = 35;
    public const int ChargingSkill = 36;
    public const int Collision = 37;
    public const int CoolDown = 38;
    public const int CreateCount = 39;
    /// <summary>
    /// The type name itself is DaoDan_AttackRangeComponet, which does not end in "Component", so
    /// nothing is stripped and the whole type name serves as both constant and name entry. The
    /// underscore sorts ahead of the letter A here, which places it before DaoDanAttack at 51.
    /// </summary>
    public const int CreatHit = 40;
    public const int Crit = 41;
    public const int CrownState = 42;
    public const int CurrentBagCount = 43;
    public const int CurrentCoolDown = 44;
    public const int CurrentExp = 45;
    public const int CurrentHealth = 46;
    public const int CurrentHealthToFull = 47;
    public const int CurrentSpeed = 48;
    public const int DamDown = 49;
    public const int DaoDan_AttackRangeComponet = 50;
    public const int DaoDanAttack = 51;
    public const int DaoDanCrit = 52;
    public const int Destroy = 53;
    public const int DoubleKill = 54;
    public const int Elastic = 55;
    public const int Exp = 56;
    public const int ExtraSpeed = 57;
    public const int Fire = 58;
    public const int FireEffect = 59;
    public const int FirePutDown = 60;
    public const int FireSpeed = 61;
    public const int FireTime = 62;
    public const int Flag = 63;
    public const int ForceShootSkill = 64;
    public const int GameObject = 65;
    public const int GameOver = 66;
    public const int GrassP = 67;
    public const int GrassPropSkill = 68;
    public const int HaveWhichPropType = 69;
    public const int Health = 70;
    public const int HealthPropSkill = 71;
    public const int HitCollider = 72;
    public const int Hit = 73;
    public const int HitElastic = 74;
    public const int HoldOnTime = 75;
    public const int HurtByWho = 76;
    public const int HurtRange = 77;
    public const int HurtValue = 78;
    public const int ID = 79;
    public const int InGrass = 80;
    public const int Invincible = 81;
    public const int InvincibleTime = 82;
    public const int IsBramblesPropSkill = 83;
    public const int IsFirstKill = 84;
    public const int IsGrassPropSkill = 85;
    public const int IsHealthPropSkill = 86;
    public const int IsMinePropSkill = 87;
    public const int IsMoreAttackPropSkill = 88;
    public const int IsPlayEffect = 89;
    public const int Level = 90;
    public const int LockFire = 91;
    public const int LockTarget = 92;
    public const int MagnetGo = 93;
    public const int Map = 94;
    public const int MineBomb = 95;
    public const int Mine = 96;
    public const int MinePropSkill = 97;
    public const int MineValue = 98;
    /// <summary>
    /// MMaxCount follows the Mine entries because, ignoring case, its second letter m sorts after
    /// i.
    /// </summary>
    public const int MMaxCount = 99;
    public const int MoreAttackPropSkill = 100;
    public const int MoreAttackSpeed = 101;
    public const int MoveSpeed = 102;
    public const int Name = 103;
    public const int NextMap = 104;
    public const int NoHealth = 105;
    public const int Num = 106;
    public const int OutputCount = 107;
    public const int PoolManager = 108;
    public const int Position = 109;
    public const int Prefab = 110;
    public const int PropBlood = 111;
    public const int PropCtrl = 112;
    public const int PropCtrlCurrentTime = 113;
    public const int PropCtrlTime = 114;
    public const int PropExp = 115;
    public const int PropMagnet = 116;
    public const int PropMExp = 117;
    public const int PropValue = 118;
    public const int Render = 119;
    public const int RenderTime = 120;
    public const int Revive = 121;
    public const int ReviveInProp = 122;
    public const int ReviveStatusInProp = 123;
    public const int Rotation = 124;
    public const int Scale = 125;
    public const int Score = 126;
    /// <summary>
    /// Shell_DaoDanLevel, Shell_PaoDanLevel and Shell_SanDanLevel (127 to 129) come before Shell at
    /// 130 because the underscore sorts ahead of the C in ShellComponent.
    /// </summary>
    public const int Shell_DaoDanLevel = 127;
    public const int Shell_PaoDanLevel = 128;
    public const int Shell_SanDanLevel = 129;
    public const int Shell = 130;
    public const int ShellExplosion = 131;
    public const int ShellMaxDist = 132;
    public const int ShellSpeed = 133;
    public const int ShellType = 134;
    public const int ShellUpShootRange = 135;
    public const int ShielEffect = 136;
    public const int ShootRange = 137;
    public const int SkillPutDown = 138;
    public const int SkillType = 139;
    public const int SpeedUpEffect = 140;
    public const int Spikeweed = 141;
    public const int TankBrokenEffect = 142;
    public const int TankCanFire = 143;
    /// <summary>
    /// TankBrokenEffect and TankCanFire precede Tank at 144 because the comparison uses the full
    /// type name TankComponent, and TankCanFireComponent wins at a versus o.
    /// </summary>
    public const int Tank = 144;
    public const int TankDontMove = 145;
    public const int TankLockArea = 146;
    public const int TankLock = 147;
    public const int TankLockDist = 148;
    public const int TankLocked = 149;
    public const int TankLockTimer = 150;
    public const int TankManualLock = 151;
    public const int TankPower = 152;
    public const int TankSkinID = 153;
    public const int TargetPos = 154;
    public const int Through = 155;
    public const int UpdateHealth = 156;
    public const int Velocity = 157;
    public const int XuliFireEffect = 158;
    /// <summary>
    /// This is the highest index, one less than TotalComponents. A new component sorting after it
    /// would take 160 and raise TotalComponents to 161.
    /// </summary>
    public const int xuliFireShell = 159;

    /// <summary>
    /// Count of component slots, equal to the highest index plus one (159 + 1) and to the length of
    /// both arrays below. GameContext passes it to Entitas as the size of every entity's component
    /// storage, so an index at or above this value has no slot. The count must change whenever a
    /// component is added or removed.
    /// </summary>
    public const int TotalComponents = 160;

    /// <summary>
    /// Display names indexed by the constants above, each identical to its constant's identifier.
    /// Each entry is the matching type's name with a trailing "Component" removed when present:
    /// typeof(AIActionTypeComponent) at index 1 becomes "AIActionType", while typeof(AI) at index 0
    /// stays "AI". Entitas keeps them in ContextInfo to label components, so a shifted entry
    /// mislabels a slot without any error from this class.
    /// </summary>
    public static readonly string[] componentNames = {
        "AI",
        "AIActionType",
        "AIBattleType",
        "AIConfigure",
        "AIStatusInBattle",
        "AITarget",
        "aixuliFireRandomTime",
        "Attack",
        "AttackRange",
        "AttackSpeed",
        "AttenuationCoefficient",
        "AutoAddExp",
        "BagCountCD",
        "BagCount",
        "BattleActiveSkill",
        "BattleAirdrop",
        "BattleAirDropctrl",
        "BattleAirDropDistance",
        "BattleAllTime",
        "BattleCallTime",
        "BattleComfigure",
        "Battle",
        "BattleIndex",
        "BattlePetrifaction",
        "BattlePropType",
        "BattleShowAirDrop",
        "BattleValue",
        "BattleView",
        "BramblesPropSkill",
        "Camera",
        "CameraDistance",
        "CameraPositionChangeValue",
        "Character",
        "CharacterMove",
        "ChargeEffect",
        "Charging",
        "ChargingSkill",
        "Collision",
        "CoolDown",
        "CreateCount",
        "CreatHit",
        "Crit",
        "CrownState",
        "CurrentBagCount",
        "CurrentCoolDown",
        "CurrentExp",
        "CurrentHealth",
        "CurrentHealthToFull",
        "CurrentSpeed",
        "DamDown",
        "DaoDan_AttackRangeComponet",
        "DaoDanAttack",
        "DaoDanCrit",
        "Destroy",
        "DoubleKill",
        "Elastic",
        "Exp",
        "ExtraSpeed",
        "Fire",
        "FireEffect",
        "FirePutDown",
        "FireSpeed",
        "FireTime",
        "Flag",
        "ForceShootSkill",
        "GameObject",
        "GameOver",
        "GrassP",
        "GrassPropSkill",
        "HaveWhichPropType",
        "Health",
        "HealthPropSkill",
        "HitCollider",
        "Hit",
        "HitElastic",
        "HoldOnTime",
        "HurtByWho",
        "HurtRange",
        "HurtValue",
        "ID",
        "InGrass",
        "Invincible",
        "InvincibleTime",
        "IsBramblesPropSkill",
        "IsFirstKill",
        "IsGrassPropSkill",
        "IsHealthPropSkill",
        "IsMinePropSkill",
        "IsMoreAttackPropSkill",
        "IsPlayEffect",
        "Level",
        "LockFire",
        "LockTarget",
        "MagnetGo",
        "Map",
        "MineBomb",
        "Mine",
        "MinePropSkill",
        "MineValue",
        "MMaxCount",
        "MoreAttackPropSkill",
        "MoreAttackSpeed",
        "MoveSpeed",
        "Name",
        "NextMap",
        "NoHealth",
        "Num",
        "OutputCount",
        "PoolManager",
        "Position",
        "Prefab",
        "PropBlood",
        "PropCtrl",
        "PropCtrlCurrentTime",
        "PropCtrlTime",
        "PropExp",
        "PropMagnet",
        "PropMExp",
        "PropValue",
        "Render",
        "RenderTime",
        "Revive",
        "ReviveInProp",
        "ReviveStatusInProp",
        "Rotation",
        "Scale",
        "Score",
        "Shell_DaoDanLevel",
        "Shell_PaoDanLevel",
        "Shell_SanDanLevel",
        "Shell",
        "ShellExplosion",
        "ShellMaxDist",
        "ShellSpeed",
        "ShellType",
        "ShellUpShootRange",
        "ShielEffect",
        "ShootRange",
        "SkillPutDown",
        "SkillType",
        "SpeedUpEffect",
        "Spikeweed",
        "TankBrokenEffect",
        "TankCanFire",
        "Tank",
        "TankDontMove",
        "TankLockArea",
        "TankLock",
        "TankLockDist",
        "TankLocked",
        "TankLockTimer",
        "TankManualLock",
        "TankPower",
        "TankSkinID",
        "TargetPos",
        "Through",
        "UpdateHealth",
        "Velocity",
        "XuliFireEffect",
        "xuliFireShell"
    };

    /// <summary>
    /// CLR type for each index, in the same order as componentNames, read by Entitas through
    /// ContextInfo. typeof(xuliFireShellComponent) must therefore stay at position 159 to match
    /// xuliFireShell. A type listed twice or out of step would leave a slot described by the wrong
    /// class.
    /// </summary>
    public static readonly Type[] componentTypes = {
        typeof(AI),
        typeof(AIActionTypeComponent),
        typeof(AIBattleTypeComponent),
        typeof(AIConfigureComponent),
        typeof(AIStatusInBattleComponent),
        typeof(AITargetComponent),
        typeof(aixuliFireRandomTimeComponent),
        typeof(AttackComponent),
        typeof(AttackRangeComponent),
        typeof(AttackSpeedComponent),
        typeof(AttenuationCoefficientComponent),
        typeof(AutoAddExp),
        typeof(BagCountCDComponent),
        typeof(BagCountComponent),
        typeof(BattleActiveSkillComponent),
        typeof(BattleAirdropComponent),
        typeof(BattleAirDropctrlComponent),
        typeof(BattleAirDropDistanceComponent),
        typeof(BattleAllTimeComponent),
        typeof(BattleCallTimeComponent),
        typeof(BattleComfigureComponent),
        typeof(BattleComponent),
        typeof(BattleIndexComponent),
        typeof(BattlePetrifactionComponent),
        typeof(BattlePropTypeComponent),
        typeof(BattleShowAirDropComponent),
        typeof(BattleValueComponent),
        typeof(BattleViewComponent),
        typeof(BramblesPropSkillComponent),
        typeof(CameraComponent),
        typeof(CameraDistance),
        typeof(CameraPositionChangeValue),
        typeof(CharacterComponent),
        typeof(CharacterMoveComponent),
        typeof(ChargeEffectComponent),
        typeof(ChargingComponent),
        typeof(ChargingSkillComponent),
        typeof(CollisionComponent),
        typeof(CoolDownComponent),
        typeof(CreateCountComponent),
        typeof(CreatHitComponent),
        typeof(CritComponent),
        typeof(CrownState),
        typeof(CurrentBagCountComponent),
        typeof(CurrentCoolDown),
        typeof(CurrentExpComponent),
        typeof(CurrentHealthComponent),
        typeof(CurrentHealthToFullComponent),
        typeof(CurrentSpeedComponent),
        typeof(DamDownComponent),
        typeof(DaoDan_AttackRangeComponet),
        typeof(DaoDanAttackComponent),
        typeof(DaoDanCritComponent),
        typeof(Destroy),
        typeof(DoubleKillComponent),
        typeof(ElasticComponent),
        typeof(ExpComponent),
        typeof(ExtraSpeedComponent),
        typeof(FireComponent),
        typeof(FireEffectComponent),
        typeof(FirePutDownComponent),
        typeof(FireSpeed),
        typeof(FireTime),
        typeof(FlagComponent),
        typeof(ForceShootSkillComponent),
        typeof(GameObjectComponent),
        typeof(GameOverComponent),
        typeof(GrassPComponent),
        typeof(GrassPropSkillComponent),
        typeof(HaveWhichPropTypeComponent),
        typeof(HealthComponent),
        typeof(HealthPropSkillComponent),
        typeof(HitColliderComponent),
        typeof(HitComponent),
        typeof(HitElasticComponent),
        typeof(HoldOnTime),
        typeof(HurtByWho),
        typeof(HurtRange),
        typeof(HurtValue),
        typeof(IDComponent),
        typeof(InGrassComponent),
        typeof(InvincibleComponent),
        typeof(InvincibleTimeComponent),
        typeof(IsBramblesPropSkillComponent),
        typeof(IsFirstKillComponent),
        typeof(IsGrassPropSkillComponent),
        typeof(IsHealthPropSkillComponent),
        typeof(IsMinePropSkillComponent),
        typeof(IsMoreAttackPropSkillComponent),
        typeof(IsPlayEffectComponent),
        typeof(LevelComponent),
        typeof(LockFireComponent),
        typeof(LockTargetComponent),
        typeof(MagnetGoComponent),
        typeof(Map),
        typeof(MineBombComponent),
        typeof(MineComponent),
        typeof(MinePropSkillComponent),
        typeof(MineValue),
        typeof(MMaxCountComponent),
        typeof(MoreAttackPropSkillComponent),
        typeof(MoreAttackSpeedComponent),
        typeof(MoveSpeedComponent),
        typeof(NameComponent),
        typeof(NextMap),
        typeof(NoHealthComponent),
        typeof(NumComponent),
        typeof(OutputCountComponent),
        typeof(PoolManagerComponent),
        typeof(PositionComponent),
        typeof(PrefabComponent),
        typeof(PropBloodComponent),
        typeof(PropCtrlComponent),
        typeof(PropCtrlCurrentTimeComponent),
        typeof(PropCtrlTimeComponent),
        typeof(PropExpComponent),
        typeof(PropMagnetComponent),
        typeof(PropMExpComponent),
        typeof(PropValueComponent),
        typeof(RenderComponent),
        typeof(RenderTimeComponent),
        typeof(ReviveComponent),
        typeof(ReviveInPropComponent),
        typeof(ReviveStatusInPropComponent),
        typeof(RotationComponent),
        typeof(ScaleComponent),
        typeof(ScoreComponent),
        typeof(Shell_DaoDanLevelComponent),
        typeof(Shell_PaoDanLevelComponent),
        typeof(Shell_SanDanLevelComponent),
        typeof(ShellComponent),
        typeof(ShellExplosionComponent),
        typeof(ShellMaxDistComponent),
        typeof(ShellSpeedComponent),
        typeof(ShellTypeComponent),
        typeof(ShellUpShootRangeComponent),
        typeof(ShielEffectComponent),
        typeof(ShootRangeComponent),
        typeof(SkillPutDownComponent),
        typeof(SkillTypeComponent),
        typeof(SpeedUpEffectComponent),
        typeof(SpikeweedComponent),
        typeof(TankBrokenEffectComponent),
        typeof(TankCanFireComponent),
        typeof(TankComponent),
        typeof(TankDontMoveComponent),
        typeof(TankLockAreaComponent),
        typeof(TankLockComponent),
        typeof(TankLockDistComponent),
        typeof(TankLockedComponent),
        typeof(TankLockTimerComponent),
        typeof(TankManualLockComponent),
        typeof(TankPowerComponent),
        typeof(TankSkinIDComponent),
        typeof(TargetPosComponent),
        typeof(ThroughComponent),
        typeof(UpdateHealthComponent),
        typeof(VelocityComponent),
        typeof(XuliFireEffectComponent),
        typeof(xuliFireShellComponent)
    };
}
