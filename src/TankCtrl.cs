/*
 * Drives the visible side of one tank: a MonoBehaviour that subscribes to Entitas game and input
 * groups in Start and turns component changes into transform, material, particle, UI and sound
 * updates. Every handler receives events for all tanks and first checks that the entity's ID
 * equals this instance's id. Position is copied straight from the entity, while rotation and scale
 * are eased toward stored targets each frame in Update. Update also fades the hurt flash, the
 * shield flash and the range ring. The local player's tank, whose id equals MyInfoData.ID, gets
 * extra handlers for lock-on firing, death statistics, leaderboards and the revive buff. setId
 * must run before Start, because Start reads id to choose those handlers and to tag the input
 * entity it creates; OnDestroy removes the same handlers again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Entitas;
using DarkTonic.MasterAudio;
using PathologicalGames;
using DG.Tweening;
using UnityEngine.UI;
using System;
using System.Linq;

/// <summary>
/// One instance sits on each tank GameObject, and gameObject.GetEntity() must return that tank's
/// entity. Start parses the entity's tankSkinID with int.Parse, which throws on non-numeric text,
/// so every tank entity needs a numeric skin ID before this component starts.
/// </summary>
public class TankCtrl : MonoBehaviour
{
    private GameContext ctx;
    private InputContext inputctx;
    /// <summary>
    /// Kept in a field because move is attached to this group in Start and detached from it in
    /// OnDestroy. The other groups are fetched again by matcher when unsubscribing, which works
    /// because an Entitas context returns its cached group for an equal matcher.
    /// </summary>
    private IGroup<GameEntity> game1;
    /// <summary>
    /// These four input groups are read only inside updateSkillEffect, where they supply each
    /// skill's cooldown tick and level for the input entity whose inputID matches id.
    /// </summary>
    private IGroup<InputEntity> xuliFireinput;
    private IGroup<InputEntity> shieldinput;
    private IGroup<InputEntity> speedUpinput;
    private IGroup<InputEntity> chargeinput;
    /// <summary>
    /// Group of tanks carrying BattlePetrifaction; both of its handlers compare against gameEntity,
    /// which Start assigns after it subscribes them.
    /// </summary>
    private IGroup<GameEntity> tankPet;

    /// <summary>
    /// This tank's own entity, cached near the end of Start; only the petrification handlers read
    /// it.
    /// </summary>
    GameEntity gameEntity;
    public Text nameText;
    
    public Color MyNameColor;
    public Color OtherNameColor;
    public Outline NameOutline;
    /// <summary>
    /// Static, so it is shared by every instance and kept between rounds. MyTankNoHealth stores the
    /// death-time bucket here: 1 for under 60 seconds, rising by one per minute, with 11 covering
    /// any life of 600 seconds or more.
    /// </summary>
    public static int LastRoundDiedGameTime = 0;

    public GameObject moveEffect;     //移动粒子特效

    public Transform ShellTransform;   //炮弹发射点
    public Transform targetT;
    public AIPath aiPath;
    IGroup<GameEntity> aiTanks;

    public Transform TankTurret;//坦克炮塔
    public Transform paota;//坦克炮塔
    /// <summary>
    /// Last invincibility state that was applied, so TankInvincibleState acts only when the state
    /// changes and not on every update of InvincibleTime.
    /// </summary>
    bool isInvincible = false;
    public Color Invincible;  //你那波状态下坦克得颜色

    public Renderer shieldR; //护盾
    /// <summary>
    /// Shield flash strength: updateHealth sets it to 0.4 on a hit while the shield is visible, and
    /// Update decays it to 0.
    /// </summary>
    float shieldMatValue;

    public ParticleSystem xuliEffect; //蓄力特效
    public ParticleSystem chargingEffect; //充能效果
    public ParticleSystem tankBrokenSmoke; //坦克将死烟雾

    public GameObject LineRender;
    public Sprite EnemyHp;
    public Sprite MyHp;

    public Image Fill;
    /// <summary>
    /// Rotation target written by move and approached in Update; targetScale below works the same
    /// way for scale.
    /// </summary>
    Quaternion direction = Quaternion.identity;
    Vector3 targetScale = Vector3.one;

    public Color tankHurtColor;

    public Renderer tankR; //坦克renderer
    public Renderer tankShadowR; //坦克renderer
    public Renderer paodanFireR; //坦克炮弹发射口Renderer
    public Renderer paodanFireShadowR;
    public Renderer daodanFireR; //坦克导弹发射口Renderer
    public Renderer daodanFireShadowR;
    public Renderer sandanFireR; //坦克散弹发射口Renderer
    public Renderer sandanFireShadowR;
    /// <summary>
    /// Hurt tint alpha: 1 right after a hit, decayed to 0 by Update, which writes it into the
    /// _HitColor of the hull and turret materials.
    /// </summary>
    float hurtMatValue;

    public CanvasGroup uiCanvasGroup; //坦克UICanvasGroup
    public GameObject LockRender;//锁定圆圈
    public GameObject BagCountPanel;//背后信息Panel
    /// <summary>
    /// True while an invincibility effect is alive; CreatInvincible sets it and SetCreat clears it
    /// through Invoke once the effect's despawn delay has passed.
    /// </summary>
    bool isCreat = false;
    public RectTransform HealthBg;
    public GameObject HealthGeZi;
    /// <summary>
    /// Health bar divider instances. They are reused on each rebuild, and entries beyond the
    /// current count are hidden instead of destroyed.
    /// </summary>
    List<GameObject> GeZiList = new List<GameObject>();
    float geziCount;
    /// <summary>
    /// The lock ring's authored local scale, captured in Start and multiplied by the entity scale
    /// in LockUIScaleUpdate.
    /// </summary>
    Vector3 LockUIScale;
    bool hasMoveEffect = false;  //是否有移动效果
    /// <summary>
    /// moveSourceStop and moveSourcePlay form a two-state latch: after the move sound starts, Stop
    /// is true and Play false, and stopping the sound flips both back. This keeps the sound from
    /// starting again on every speed update.
    /// </summary>
    bool moveSourceStop;    //粒子是否播放
    bool moveSourcePlay = true;

    /// <summary>
    /// Set only for the local player's tank while SpeedUpEffect is present; it adds the speedUp
    /// sound to the move sound in CurrentMoveSpeed.
    /// </summary>
    bool useSpeedupSkill = false;

    CharacterController characterCtrl;
    //子弹偏移距离  子弹口的曲线 玩家感觉炮弹就直接发出来，Turredt是不动的,只是一瞬间感觉挪动
    float turretFireValue = 0.2f;

    float targetSpeed = 0;
    /// <summary>
    /// Scratch values for the hull material's _Move float, refreshed on every move update.
    /// </summary>
    float moveIndex;
    float _move;

    public Slider slider;
    /// <summary>
    /// Current health as of the previous update. It starts at 0, so the first health update can
    /// never count as a hit.
    /// </summary>
    float health;

    public GameObject AttactEffect;
    /// <summary>
    /// Remembers whether the attack aura should be shown, so Render can bring it back when a hidden
    /// tank becomes visible again.
    /// </summary>
    public bool hasAttactEffect;

    public Image rangeImage;
    public CanvasGroup rangeCanvasGroup;
    /// <summary>
    /// startRangeImg is true during the ten-second intro started by initRangeImage. hasRangeImg is
    /// true while updateRangeImage is showing or fading the ring.
    /// </summary>
    bool startRangeImg = false;
    bool hasRangeImg = false;
    /// <summary>
    /// Seconds that updateRangeImage keeps the ring fully visible before fading it. initRangeImage
    /// sets 10, and the fire and range handlers set 1.
    /// </summary>
    float showTime;//显示攻击范围图片的时间
    float currentRangeShowTime = 0;
    /// <summary>
    /// Signed change from the ring scale at the last ShootRange update to the new target.
    /// updateRangeImage spreads it over showTime.
    /// </summary>
    float valueRangeImgScale;
    float targetRangeImgScele;
    float currentRangeImgScale;
    public ShadowProjector Sp;

    /// <summary>
    /// Time.time when the current life began. It is set in Start and again on revive, and
    /// MyTankNoHealth uses it to work out how long the tank survived.
    /// </summary>
    float startTime;
    float endTime;
    int timeCount;
    int DiedLevel;
    int time_died;

    /// <summary>
    /// Each buff object below is created from Resources on first use and afterwards only toggled
    /// with SetActive.
    /// </summary>
    GameObject buffGO;
    GameObject bramblesBuff; //徒步者buff
    GameObject MoreAttackBuff; // 射速buff
    public Color hitColor;
    public Color addHealthToFull;
    /// <summary>
    /// This tank's entity ID. It stays 0 until setId is called and is compared with iD.ID in every
    /// handler.
    /// </summary>
    int id;
    /// <summary>
    /// SelectShadowType runs first, so the projector and the mesh shadow objects are configured
    /// before any subscribed event can call Render.
    /// </summary>
    void Start()
    {
        SelectShadowType();
        ctx = Contexts.sharedInstance.game;
        inputctx = Contexts.sharedInstance.input;
        // The CurrentHealth group is the only one here without a Tank filter, so updateHealth
        // checks isTank itself.
        ctx.GetGroup(GameMatcher.CurrentHealth).OnEntityUpdated += updateHealth;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SkillType, GameMatcher.SkillPutDown)).OnEntityUpdated += updateSkillEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ChargeEffect)).OnEntityRemoved += stopChargeEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Scale)).OnEntityUpdated += LockUIScaleUpdate;
        game1 = ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Position, GameMatcher.Rotation, GameMatcher.Scale));
        game1.OnEntityUpdated += move;
        xuliFireinput = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill, InputMatcher.InputID, InputMatcher.InputxuliFire));
        shieldinput = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill, InputMatcher.InputID, InputMatcher.InputShieldSkill));
        speedUpinput = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill, InputMatcher.InputID, InputMatcher.InputSpeedUpSkill));
        chargeinput = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill, InputMatcher.InputID, InputMatcher.InputChargeSkill));
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SkillPutDown)).OnEntityUpdated += ResetSkillPutDown;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Render)).OnEntityUpdated += RenderUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth)).OnEntityUpdated += tankIsNoHealth;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ShellType)).OnEntityUpdated += tankTurretUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ShellType)).OnEntityAdded += tankTurretAdd;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Shell, GameMatcher.ID)).OnEntityAdded += tankFireEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.DamDown)).OnEntityAdded += startShield;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.DamDown)).OnEntityRemoved += stopShield;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.InvincibleTime)).OnEntityUpdated += TankInvincibleState;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoveSpeed)).OnEntityUpdated += moveTankEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.CurrentSpeed)).OnEntityUpdated += CurrentMoveSpeed;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Attack)).OnEntityUpdated += AttactEffectUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.LockFire)).OnEntityUpdated += ShootRangeFireEffectUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ShootRange)).OnEntityUpdated += ShootRangeUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SpeedUpEffect)).OnEntityAdded += useSpeedUpTime;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SpeedUpEffect)).OnEntityRemoved += useSpeedUpTimeOut;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BramblesPropSkill)).OnEntityAdded += addBramblesBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BramblesPropSkill)).OnEntityUpdated += updateBramblesBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BramblesPropSkill)).OnEntityRemoved += removeBramblesBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill)).OnEntityAdded += addMoreAttackBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill)).OnEntityUpdated += updateMoreAttackBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill)).OnEntityRemoved += removeMoreAttackBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.CurrentHealthToFull)).OnEntityUpdated += updateHealthToFull;

        // The group is stored so OnDestroy can detach from the same instance; GameEvent's guidance
        // listener is removed there as well.
        tankPet = ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BattlePetrifaction));
        tankPet.OnEntityAdded += TankPet_OnEntityAdded;
        tankPet.OnEntityRemoved += TankPet_OnEntityRemoved;
        GameEvent.evtGameGuidance.AddListener(Guidancehide);

        // Only the local player's instance registers lock-on, death-statistics and revive handlers
        // and the score callback. OnDestroy removes them under the same comparison, so id must not
        // change in between.
        if (id == MyInfoData.ID)
        {
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.LockFire)).OnEntityUpdated += LookToTargetFire;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.LockFire)).OnEntityUpdated += ResetLockFire;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth)).OnEntityUpdated += MyTankNoHealth;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Revive)).OnEntityAdded += addReviveBuff;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Revive)).OnEntityRemoved += removeReviveBuff;
            KTGameCenter.SharedCenter().GCMyScoreFetched += MyScoreFetched;
            // Survival time for leaderboards is measured from here. The game count and skin list
            // are updated once for each time this component starts.
            startTime = Time.time;
            MyAchievementData.AddMyGameCount(1);
            MyAchievementData.AddMyUsedSkinList(GlobalPersistanceData.MyCurrentTankID.Value);
            MyAchievementData.SetMyUseSkinCount(MyAchievementData.Instance.MyUsedSkinList.Count);

            // The achievement tips are delayed by half a second, so they show after the counts
            // above have been updated.
            StartCoroutine(WaitForShowTip());
        }
        // The fire input entity carries id, so setId must already have run; a tank whose id is
        // still 0 gets an input entity tagged 0.
        CreatInputFireEntity();
        gameEntity = gameObject.GetEntity();

        // The CharacterController is only switched on and off in MidLevel mode, by tankIsNoHealth.
        characterCtrl = transform.GetComponent<CharacterController>();
        //皮肤ID
        int skinID = int.Parse(gameObject.GetEntity().tankSkinID.tankSkinID);

        //拷贝皮肤图片和炮弹发射点图片
        if (skinID / 1000 != 7)
        {
            
            // Skins outside the 7000 series share one texture and choose a tile from the last
            // digit. For example, skin 3002 gives 3002 / 1000 = 3, which is not 7, and tile 3002 %
            // 10 - 1 = 1. Only the hull and the three turret materials are set; the shadow
            // renderers are not.
            tankR.material.SetFloat("_Tile", skinID % 10 - 1);
            paodanFireR.material.SetFloat("_Tile", skinID % 10 - 1);
            sandanFireR.material.SetFloat("_Tile", skinID % 10 - 1);
            daodanFireR.material.SetFloat("_Tile", skinID % 10 - 1);
        }
        else
        {
            // The 7000 series loads a full texture per skin from Resources into the hull and the
            // three turrets. Any other ID in that series matches no case and keeps the materials'
            // existing textures.
            switch (skinID)
            {
                case 7001:
                    tankR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_1"));
                    paodanFireR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_1"));
                    sandanFireR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_1"));
                    daodanFireR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_1"));
                    break;
                case 7002:
                    tankR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_2"));
                    paodanFireR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_2"));
                    sandanFireR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_2"));
                    daodanFireR.material.SetTexture("_Texture", Resources.Load<Texture>("tank_7_2"));
                    break;
                default:
                    break;
            }
        }

        if (id == MyInfoData.ID)
        {
            // The bag count panel is shown only above the local player's tank; Update also turns
            // it to face the camera only for that tank.
            BagCountPanel.SetActive(true);
        }
        else
        {
            BagCountPanel.SetActive(false);
        }
        LockUIScale = LockRender.transform.localScale;

        // Gives the entity an empty prop state if it has none, so later reads of HaveWhichPropType
        // find a component.
        if (!gameObject.GetEntity().hasHaveWhichPropType)
        {
            gameObject.GetEntity().ReplaceHaveWhichPropType(PropsModleType.none,true, BattlePropType.none);
        }
    }



    /// <summary>
    /// FPSCtrl.lerpValue scales each Lerp factor. With lerpValue 1, the rotation and scale close 15
    /// percent of the remaining gap each frame, while position is already exact from move.
    /// </summary>
    void Update()
    {
        transform.rotation = Quaternion.Lerp(transform.rotation, direction, 0.15f * FPSCtrl.lerpValue);
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, 0.15f * FPSCtrl.lerpValue);

        // Turns the health slider to face the camera each frame, so it stays readable while the
        // tank rotates.
        slider.transform.rotation = Camera.main.transform.rotation;
        if (id == MyInfoData.ID)
        {
            BagCountPanel.transform.rotation = Camera.main.transform.rotation;
        }

        if (shieldR != null)
        {
            if (shieldR.gameObject.activeSelf)
            {
                // The shield flash starts at 0.4 and, with lerpValue 1, loses 5 percent per frame.
                // It drops below 0.05 after about 41 frames and is then snapped to 0, so the Lerp
                // does not trail on forever.
                if (shieldMatValue > 0)
                {
                    shieldMatValue = Mathf.Lerp(shieldMatValue, 0, 0.05f * FPSCtrl.lerpValue);
                    if (shieldMatValue < 0.05f)
                    {
                        shieldMatValue = 0;
                    }
                }
                shieldR.material.SetFloat("_Intensity", shieldMatValue);
            }
        }

        // The hurt tint starts at 1 and, with lerpValue 1, keeps 90 percent per frame. It falls
        // below 0.05 after 29 frames and snaps to 0. The frame that snaps still writes alpha 0
        // into every material, which clears the tint.
        if (hurtMatValue > 0)
        {
            hurtMatValue = Mathf.Lerp(hurtMatValue, 0, 0.1f * FPSCtrl.lerpValue);

            if (hurtMatValue < 0.05f)
            {
                hurtMatValue = 0;
            }

            tankHurtColor.a = hurtMatValue;
            if (tankR != null)
            {
                if (tankR.gameObject.activeSelf)
                {
                    tankR.material.SetColor("_HitColor", tankHurtColor);
                }
            }
            if (paodanFireR != null)
            {
                paodanFireR.material.SetColor("_HitColor", tankHurtColor);
            }
            if (daodanFireR != null)
            {
                daodanFireR.material.SetColor("_HitColor", tankHurtColor);
            }
            if (sandanFireR != null)
            {
                sandanFireR.material.SetColor("_HitColor", tankHurtColor);
            }
        }
        // The range ring is driven from here every frame, not by its own coroutine, except during
        // the ten-second intro.
        updateRangeImage();
    }
    
    /// <summary>
    /// Mirrors Start: each handler added there is removed here. Groups fetched again by the same
    /// matcher are the cached instances that the handlers were attached to.
    /// </summary>
    void OnDestroy()
    {
        ctx.GetGroup(GameMatcher.CurrentHealth).OnEntityUpdated -= updateHealth;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SkillType, GameMatcher.SkillPutDown)).OnEntityUpdated -= updateSkillEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ChargeEffect)).OnEntityRemoved -= stopChargeEffect;
        game1.OnEntityUpdated -= move;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SkillPutDown)).OnEntityUpdated -= ResetSkillPutDown;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Render)).OnEntityUpdated -= RenderUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth)).OnEntityUpdated -= tankIsNoHealth;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ShellType)).OnEntityUpdated -= tankTurretUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ShellType)).OnEntityAdded -= tankTurretAdd;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Shell, GameMatcher.ID)).OnEntityAdded -= tankFireEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.DamDown)).OnEntityAdded -= startShield;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.DamDown)).OnEntityRemoved -= stopShield;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.InvincibleTime)).OnEntityUpdated -= TankInvincibleState;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Scale)).OnEntityUpdated -= LockUIScaleUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoveSpeed)).OnEntityUpdated -= moveTankEffect;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.CurrentSpeed)).OnEntityUpdated -= CurrentMoveSpeed;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Attack)).OnEntityUpdated -= AttactEffectUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.LockFire)).OnEntityUpdated -= ShootRangeFireEffectUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ShootRange)).OnEntityUpdated -= ShootRangeUpdate;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SpeedUpEffect)).OnEntityAdded -= useSpeedUpTime;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SpeedUpEffect)).OnEntityRemoved -= useSpeedUpTimeOut;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BramblesPropSkill)).OnEntityAdded -= addBramblesBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BramblesPropSkill)).OnEntityUpdated -= updateBramblesBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.BramblesPropSkill)).OnEntityRemoved -= removeBramblesBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill)).OnEntityAdded -= addMoreAttackBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill)).OnEntityUpdated -= updateMoreAttackBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.MoreAttackPropSkill)).OnEntityRemoved -= removeMoreAttackBuff;
        ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.CurrentHealthToFull)).OnEntityUpdated -= updateHealthToFull;

        tankPet.OnEntityAdded -= TankPet_OnEntityAdded;
        tankPet.OnEntityRemoved -= TankPet_OnEntityRemoved;
        GameEvent.evtGameGuidance.RemoveListener(Guidancehide);

        if (id == MyInfoData.ID)
        {
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.LockFire)).OnEntityUpdated -= LookToTargetFire;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.LockFire)).OnEntityUpdated -= ResetLockFire;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.NoHealth)).OnEntityUpdated -= MyTankNoHealth;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Revive)).OnEntityAdded -= addReviveBuff;
            ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Revive)).OnEntityRemoved -= removeReviveBuff;
            KTGameCenter.SharedCenter().GCMyScoreFetched -= MyScoreFetched;
        }
    }
    /// <summary>
    /// Dead tanks are skipped, so a render change cannot show a tank that tankIsNoHealth has
    /// hidden. On the high mesh-shadow setting, the projector and the linked particle are left
    /// untouched.
    /// </summary>
    void RenderUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id &&  !entity.noHealth.noHealth )
        {
            Render(entity.render.isRender);
            GameObject go = ParticalManger.Instance.GetPartical(entity);
            if (GlobalPersistanceData.Instance.TankMeshShow.Value != TankMeshShadowEnum.high)
            {
                if (entity.render.isRender)
                {
                    Sp.enabled = true;
                    if (go != null)
                    {
                        go.gameObject.SetActive(true);
                    }
                }
                else
                {
                    Sp.enabled = false;
                    if (go != null)
                    {
                        go.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Records the lock position at the moment of the event, so the delayed check can tell whether
    /// a newer lock has arrived since.
    /// </summary>
    void ResetLockFire(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (id == MyInfoData.ID && entity.iD.ID == MyInfoData.ID)
        {
            Vector3 pos = entity.lockFire.position;
            StartCoroutine(Resetlockfire(entity, pos));
        }
    }

    /// <summary>
    /// After one second, if the lock is still on at the same point, it is cleared and a held fire
    /// (Down) is released to Up. If a new position arrives in between, the comparison fails and the
    /// newer lock is left alone.
    /// </summary>
    IEnumerator Resetlockfire(GameEntity entity, Vector3 pos)
    {
        yield return new WaitForSeconds(1);
        if (entity.lockFire.fire && entity.lockFire.position == pos)
        {
            entity.ReplaceLockFire(false, Vector3.zero);
            if (entity.firePutDown.putdown == FirePutDownEnum.Down)
            {
                entity.ReplaceFirePutDown(FirePutDownEnum.Up);
            }
        }
    }

    /// <summary>
    /// Runs only on the local player's instance, and only for that player's entity when a lock is
    /// switched on.
    /// </summary>
    void LookToTargetFire(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (id != MyInfoData.ID)
        {
            return;
        }
        if (entity.iD.ID == MyInfoData.ID )
        {
            if (entity.lockFire.fire)
            {
                StartCoroutine(LooktargetAndFire(entity.lockFire.position, entity));
            }
        }
    }
    /// <summary>
    /// The Slerp factor is 30 * deltaTime: 0.5 per frame at 60 fps, halving the gap each frame, or
    /// 1.0 at 30 fps, reaching the target at once. The loop ends when the yaw difference is within
    /// 5 degrees or when the lock is cleared. The turret is then snapped to the target and
    /// FirePutDown is set to Down, which Resetlockfire later turns back to Up.
    /// </summary>
    IEnumerator LooktargetAndFire(Vector3 targetPos, GameEntity entity)
    {
        while (Mathf.Abs(TankTurret.rotation.eulerAngles.y - Quaternion.LookRotation(targetPos - transform.position).eulerAngles.y) > 5 && entity.lockFire.fire)
        {
            Quaternion w = TankTurret.rotation;
            w = Quaternion.Slerp(w, Quaternion.LookRotation(targetPos - transform.position), 30 * Time.deltaTime);
            TankTurret.rotation = w;
            yield return null;
        }
        TankTurret.rotation = Quaternion.LookRotation(targetPos - transform.position);
        if (gameObject.GetEntity().hasFirePutDown && gameObject.GetEntity().firePutDown.putdown != FirePutDownEnum.Down)
            gameObject.GetEntity().ReplaceFirePutDown(FirePutDownEnum.Down);
        yield return null;
    }
    /// <summary>
    /// Turns the turret back toward the hull's forward direction with the same frame-rate-based
    /// Slerp, and stops within 1 degree.
    /// </summary>
    IEnumerator LookTomyself()
    {
        
        while (Quaternion.Angle(TankTurret.rotation, Quaternion.LookRotation(gameObject.gameObject.transform.forward)) > 1)
        { 
            Quaternion w = TankTurret.rotation;
            w = Quaternion.Slerp(w, Quaternion.LookRotation(gameObject.gameObject.transform.forward), 30 * Time.deltaTime);
            TankTurret.rotation = w;
            yield return null;
        }
    }

    /// <summary>
    /// Turns a release into a short pulse: once SkillPutDown becomes Up, it goes back to None 0.1
    /// seconds later.
    /// </summary>
    void ResetSkillPutDown(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            if (entity.skillPutDown.skillPutDowntype == SkillPutDownType.Up)
            {
                StartCoroutine(ResetSkillputdownSecond(entity));
            }
        }
    }

    IEnumerator ResetSkillputdownSecond(GameEntity entity)
    {
        yield return new WaitForSeconds(0.1f);
        // Replacing the component raises another update on the skill groups. updateSkillEffect
        // ignores None, so this only ends the pulse.
        entity.ReplaceSkillPutDown(SkillPutDownType.None);
    }

    /// <summary>
    /// The ring follows the tank's scale, keeping its authored size as the base. For example, a
    /// base x of 2 and an entity scale of 1.5 give a ring scale of 3 on every axis.
    /// </summary>
    void LockUIScaleUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
         
        if (entity.iD.ID == id)
        {
            LockRender.transform.localScale = entity.scale.scale * LockUIScale.x;
        }
    }


    /// <summary>
    /// Rebuilds the health bar dividers, one for each 20 points of maximum health, minus one. For
    /// example, Health 100 on a bar 200 wide gives a count of 5 and 4 dividers at 40, 80, 120 and
    /// 160. Nothing is changed when the count is zero or less.
    /// </summary>
    void HealthUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {

        if (entity.iD.ID == id)
        {
            geziCount = entity.health.Health / 20;
            if (geziCount <= 0)
            {
                return;
            }
            float width = HealthBg.rect.width;
            float geziDis = width / geziCount;
            for (int i = 0; i < geziCount - 1; i++)
            {
                if (i >= 0)
                {
                    // Indexes past the list get a new clone of HealthGeZi; existing entries are
                    // reactivated and placed again.
                    if (i + 1 > GeZiList.Count)
                    {
                        GameObject newGeZi = GameObject.Instantiate(HealthGeZi) as GameObject;
                        newGeZi.transform.SetParent(HealthBg);
                        newGeZi.GetComponent<RectTransform>().localPosition = new Vector3(geziDis * (i + 1), 0, 0);
                        newGeZi.GetComponent<RectTransform>().localRotation = Quaternion.identity;
                        newGeZi.GetComponent<RectTransform>().localScale = Vector3.one;
                        GeZiList.Add(newGeZi);
                    }
                    else
                    {
                        GeZiList[i].SetActive(true);
                        GeZiList[i].transform.SetParent(HealthBg);
                        GeZiList[i].GetComponent<RectTransform>().localPosition = new Vector3(geziDis * (i + 1), 0, 0);
                        GeZiList[i].GetComponent<RectTransform>().localRotation = Quaternion.identity;
                        GeZiList[i].GetComponent<RectTransform>().localScale = Vector3.one;
                    }
                }
            }

            // Hides dividers left over from a larger bar. For example, going from 7 dividers to a
            // count of 5 hides indexes 4 to 6.
            if (geziCount - 1 < GeZiList.Count)
            {
                for (int i = (int)(geziCount - 1); i < GeZiList.Count; i++)
                {
                    GeZiList[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Builds the dividers from scratch when this tank's Health component is added.
    /// </summary>
    void HealthAdd(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id)
        {
            InitGezi();
        }
    }

    /// <summary>
    /// Clears the list without destroying the objects it held. The first divider is the HealthGeZi
    /// template itself, moved into place, and each later divider is a clone of it parented to
    /// HealthBg. Spacing is the same as in HealthUpdate.
    /// </summary>
    void InitGezi()
    {
        GeZiList.Clear();
        geziCount = gameObject.GetEntity().health.Health / 20;
        if (geziCount <= 0)
        {
            return;
        }
        float width = HealthBg.rect.width;
        float geziDis = width / geziCount;
        for (int i = 0; i < geziCount - 1; i++)
        {
            if (i == 0)
            {
                HealthGeZi.GetComponent<RectTransform>().localPosition = new Vector3(geziDis * (i + 1), 0, 0);
                HealthGeZi.GetComponent<RectTransform>().localRotation = Quaternion.identity;
                HealthGeZi.GetComponent<RectTransform>().localScale = Vector3.one;
                GeZiList.Add(HealthGeZi);
            }
            if (i > 0)
            {
                GameObject newGeZi = GameObject.Instantiate(HealthGeZi) as GameObject;
                newGeZi.transform.SetParent(HealthBg);
                newGeZi.GetComponent<RectTransform>().localPosition = new Vector3(geziDis * (i + 1), 0, 0);
                newGeZi.GetComponent<RectTransform>().localRotation = Quaternion.identity;
                newGeZi.GetComponent<RectTransform>().localScale = Vector3.one;
                GeZiList.Add(newGeZi);
            }
        }
    }

    /// <summary>
    /// One fire input entity per tank, starting with cooldown 0 and PutDownOn false, and tied to
    /// this tank by InputID.
    /// </summary>
    void CreatInputFireEntity()
    {
        var inputFireEntity = inputctx.CreateEntity();
        inputFireEntity.isInputFire = true;
        inputFireEntity.AddCoolDown(0);
        inputFireEntity.AddInputID(id);
        inputFireEntity.AddPutDownOn(false);
    }

    /// <summary>
    /// Fires when ChargeEffect is removed. The particle is stopped only if the tank's current skill
    /// is Charge, and StopAllOfSound stops every playing "Charge" sound, which only the local
    /// player's tank starts.
    /// </summary>
    void stopChargeEffect(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id && entity.skillType.skill == SkillTypeEnum.Charge)
        {
            chargingEffect.gameObject.SetActive(false);
            chargingEffect.Stop();
            if (id == MyInfoData.ID)
            {
                MasterAudio.StopAllOfSound("Charge");
            }
        }
    }

    /// <summary>
    /// Shows the shield when DamDown is added. The activeSelf check keeps the sound from playing
    /// again if the shield is already visible.
    /// </summary>
    void startShield(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id && shieldR != null)
        {
            if (!shieldR.gameObject.activeSelf)
            {
                shieldR.gameObject.SetActive(true);
                if (MyInfoData.ID == id)
                {
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.shield,transform.position, GlobalPersistanceData.Instance.SFXVolume);
                }
            }
        }
    }

    /// <summary>
    /// Hides the shield when DamDown is removed. Its sound is stopped only for the local player's
    /// tank, which is the only one that plays it.
    /// </summary>
    void stopShield(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id && shieldR != null)
        {
            if (shieldR.gameObject.activeSelf)
            {
                shieldR.gameObject.SetActive(false);
                if (id == MyInfoData.ID)
                {
                    MasterAudio.StopAllOfSound("Shield");
                }
            }
        }
    }

    /// <summary>
    /// Only the local player's tank raises the flag, so the speedUp sound is played only for that
    /// tank.
    /// </summary>
    void useSpeedUpTime(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id)
        {
            if (id == MyInfoData.ID)
            {
                useSpeedupSkill = true;
            }
        }
    }

    void useSpeedUpTimeOut(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        // hasID is checked before iD is read, so an entity without an ID is ignored.
        if (entity.hasID && entity.iD.ID == id)
        {
            if (id == MyInfoData.ID)
            {
                useSpeedupSkill = false;
                MasterAudio.StopAllOfSound("speedUp");
            }
        }
    }

    /// <summary>
    /// Shows skill feedback from SkillPutDown changes. The cooldown of the matching input entity
    /// decides whether the press counts.
    /// </summary>
    void updateSkillEffect(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            switch (entity.skillType.skill)
            {
                case SkillTypeEnum.none:
                    break;
                case SkillTypeEnum.xuliFire:
                    // The charge-up particle and sound start when the skill is pressed (Down) and
                    // the matching input's cooldown tick is 0 or less.
                    foreach (var e in xuliFireinput.GetEntities())
                    {
                        if (e.inputID.id == id && e.coolDown.tick <= 0)
                        {
                            if (entity.skillPutDown.skillPutDowntype == SkillPutDownType.Down)
                            {
                                xuliEffect.gameObject.SetActive(true);
                                xuliEffect.Play();
                                if (id == MyInfoData.ID)
                                {
                                    if (!AudioController.isMute)
                                    {
                                        // The configured charge time for the input's level becomes
                                        // the playback pitch 1 / time. For example, a time of 2
                                        // plays the sound at pitch 0.5, stretching it over the
                                        // charge. float.Parse throws if the config text is not a
                                        // number.
                                        var time = float.Parse(MyInfoData.getXuliFireConfigure(e.level.Level).time);
                                        MasterAudio.PlaySound3DAtVector3AndForget("xuliFire", transform.position, GlobalPersistanceData.Instance.SFXVolume, 1 / time);
                                    }
                                }
                            }
                        }
                    }

                    // Release (Up) stops the charge-up effect and sound whatever the cooldown is.
                    if (entity.skillPutDown.skillPutDowntype == SkillPutDownType.Up)
                    {
                        xuliEffect.gameObject.SetActive(false);
                        xuliEffect.Stop();
                        if (id == MyInfoData.ID)
                        {
                            MasterAudio.StopAllOfSound("xuliFire");
                        }
                    }
                    break;
                case SkillTypeEnum.SpeedUp:
                    break;
                case SkillTypeEnum.Shield:
                    break;
                case SkillTypeEnum.Charge:
                    // The charge skill starts its effect on release (Up), and only when the
                    // cooldown is ready; stopChargeEffect ends it.
                    foreach (var e in chargeinput.GetEntities())
                    {
                        if (e.inputID.id == id && e.coolDown.tick <= 0)
                        {
                            if (entity.skillPutDown.skillPutDowntype == SkillPutDownType.Up)
                            {
                                chargingEffect.gameObject.SetActive(true);
                                chargingEffect.Play();
                                if (id == MyInfoData.ID)
                                {
                                    if (!AudioController.isMute)
                                    {
                                        MasterAudio.PlaySound3DAtVector3AndForget("Charge", transform.position, GlobalPersistanceData.Instance.SFXVolume);
                                    }
                                }
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Must be called before Start, which reads id to choose handlers and to tag the input entity.
    /// </summary>
    public void setId(int id)
    {
        this.id = id;
    }

    /// <summary>
    /// Position is applied at once; rotation and scale only set the targets that Update eases
    /// toward.
    /// </summary>
    void move(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        //移动坦克 坦克身体和炮弹发射器用的同一个Pos
        if (entity.iD.ID == id)
        {
            direction = entity.rotation.rotation;
            this.transform.position = entity.position.position;
            targetScale = entity.scale.scale;
            // Every prefab except "tank7" advances the hull material's _Move float by a random 0
            // to 2.2 per move update. Once it reaches 100 it wraps to -100, so the value cycles
            // between -100 and at most about 102.2.
            if (entity.prefab.prefabName != "tank7")
            {
                _move = tankR.material.GetFloat("_Move");
                moveIndex = UnityEngine.Random.Range(0f, 2.2f);
                if (_move < 100)
                {
                    tankR.material.SetFloat("_Move", _move + moveIndex);
                }
                else
                {
                    tankR.material.SetFloat("_Move", -100);
                }
            }
        }
    }
    /// <summary>
    /// The slider shows current health divided by maximum health.
    /// </summary>
    void updateHealth(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id && entity.isTank)
        {
            slider.value = (entity.currentHealth.currentHealth / entity.health.Health);

            // A drop below the last seen value counts as a hit: the shield flashes at 0.4 if it is
            // visible, and the hurt tint restarts at full strength with hitColor.
            if (health > entity.currentHealth.currentHealth)
            {
                if (shieldR != null)
                {
                    if (shieldR.gameObject.activeSelf)
                    {
                        shieldR.material.SetFloat("_Intensity", 0.4f);
                        shieldMatValue = 0.4f;
                    }
                }
                hurtMatValue = 1;
                tankHurtColor = hitColor;
            }
            health = entity.currentHealth.currentHealth;

            // At zero health the move sound is stopped and its latch reset, so the sound starts
            // fresh once the tank moves again after reviving.
            if (entity.currentHealth.currentHealth <= 0 && moveSourceStop)
            {
                MasterAudio.StopAllOfSound("move");
                moveSourcePlay = true;
                moveSourceStop = false;
                if (useSpeedupSkill)
                {
                    MasterAudio.StopAllOfSound("speedUp");
                }
            }
        }
    }

    /// <summary>
    /// Hides or shows every renderer and the UI through Render when NoHealth changes. The move
    /// particle is switched off on death and is turned on again only by CurrentMoveSpeed.
    /// </summary>
    void tankIsNoHealth(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            if (entity.hasNoHealth && entity.noHealth.noHealth)
            {
                Render(false);
                moveEffect.SetActive(false);
                // Only in MidLevel mode is the CharacterController switched off on death and back
                // on at revival.
                if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
                {
                    characterCtrl.enabled = false;
                }
            }
            else
            {
                Render(true);
                if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
                {
                    characterCtrl.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Keeps the path follower for AI tanks and destroys both pathfinding components on other
    /// tanks.
    /// </summary>
    void setAIInfo()
    {
        if (gameObject.GetEntity().isAI)
        {
            aiPath = GetComponent<AIPath>();
        }
        else
        {
            Destroy(GetComponent<AIPath>());
            Destroy(GetComponent<Seeker>());
        }
    }

    /// <summary>
    /// Only renderers whose GameObjects are active are touched, so hidden turret variants and
    /// switched-off mesh shadows stay as they are. Only the enabled flag changes, never the active
    /// state.
    /// </summary>
    void Render(bool isRender)
    {
        if (tankR.gameObject.activeSelf)
            tankR.enabled = isRender;
        if (paodanFireR.gameObject.activeSelf)
            paodanFireR.enabled = isRender;
        if (paodanFireShadowR.gameObject.activeSelf)
            paodanFireShadowR.enabled = isRender;
        if (daodanFireR.gameObject.activeSelf)
            daodanFireR.enabled = isRender;
        if (daodanFireShadowR.gameObject.activeSelf)
            daodanFireShadowR.enabled = isRender;
        if (sandanFireR.gameObject.activeSelf)
            sandanFireR.enabled = isRender;
        if (sandanFireShadowR.gameObject.activeSelf)
            sandanFireShadowR.enabled = isRender;
        if (tankShadowR.gameObject.activeSelf)
            tankShadowR.enabled = isRender;

        // The tank's UI is hidden through the CanvasGroup alpha rather than by deactivation, so
        // the UI objects stay active.
        uiCanvasGroup.alpha = isRender ? 1 : 0;

        if (hasAttactEffect && AttactEffect != null)
        {
            AttactEffect.SetActive(isRender);
        }
        // The projector is switched here only on the low setting; RenderUpdate handles it for the
        // other non-high settings.
        if (GlobalPersistanceData.Instance.TankMeshShow.Value == TankMeshShadowEnum.low)
        {
            Sp.enabled = isRender;
        }
    }

    /// <summary>
    /// Shows the turret for the current shell type. Skins below the 5000 series have their own
    /// missile and scatter turrets, while higher series use the cannon turret for every shell type.
    /// </summary>
    void tankTurretUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            TurretEnable();
            switch (entity.shellType.shelltype)
            {
                case ShellTypeEnum.none:
                    break;
                case ShellTypeEnum.DaoDan:
                                // For example, skin 4001 gives 4001 / 1000 = 4, which is below 5,
                                // so it gets the missile turret; skin 5001 gives 5, which falls
                                // back to the cannon turret.
                                if (int.Parse(entity.tankSkinID.tankSkinID) / 1000 < 5)
                                {
                                    daodanFireR.gameObject.SetActive(true);
                                    daodanFireR.enabled = true;
                                    if (daodanFireShadowR.gameObject.activeSelf)
                                    {
                                        daodanFireShadowR.enabled = true;
                                    }
                                }
                                else
                                {
                                    paodanFireR.gameObject.SetActive(true);
                                    paodanFireR.enabled = true;
                                    if (paodanFireShadowR.gameObject.activeSelf)
                                    {
                                        paodanFireShadowR.enabled = true;
                                    }
                                }
                    break;
                case ShellTypeEnum.PaoDan:
                            paodanFireR.gameObject.SetActive(true);
                            paodanFireR.enabled = true;
                            if (paodanFireShadowR.gameObject.activeSelf)
                            {
                                paodanFireShadowR.enabled = true;
                            }
                    break;
                case ShellTypeEnum.SanDan:
                            if (int.Parse(entity.tankSkinID.tankSkinID) / 1000 < 5)
                            {
                                sandanFireR.gameObject.SetActive(true);
                                sandanFireR.enabled = true;
                                if (sandanFireShadowR.gameObject.activeSelf)
                                {
                                    sandanFireShadowR.enabled = true;
                                }
                            }
                            else
                            {
                                paodanFireR.gameObject.SetActive(true);
                                paodanFireR.enabled = true;
                                if (paodanFireShadowR.gameObject.activeSelf)
                                {
                                    paodanFireShadowR.enabled = true;
                                }
                            }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// The same mapping as tankTurretUpdate, applied when ShellType is first added, because an Add
    /// raises no update event.
    /// </summary>
    void tankTurretAdd(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == id)
        {
            TurretEnable();
            switch (entity.shellType.shelltype)
            {
                case ShellTypeEnum.none:
                    break;
                case ShellTypeEnum.DaoDan:
                            if (int.Parse(entity.tankSkinID.tankSkinID) / 1000 < 5)
                            {
                                daodanFireR.gameObject.SetActive(true);
                                daodanFireR.enabled = true;
                                if (daodanFireShadowR.gameObject.activeSelf)
                                {
                                    daodanFireShadowR.enabled = true;
                                }
                            }
                            else
                            {
                                paodanFireR.gameObject.SetActive(true);
                                paodanFireR.enabled = true;
                                if (paodanFireShadowR.gameObject.activeSelf)
                                {
                                    paodanFireShadowR.enabled = true;
                                }
                            }
                    break;
                case ShellTypeEnum.PaoDan:
                            paodanFireR.gameObject.SetActive(true);
                            paodanFireR.enabled = true;
                            if (paodanFireShadowR.gameObject.activeSelf)
                            {
                                paodanFireShadowR.enabled = true;
                            }
                    break;
                case ShellTypeEnum.SanDan:
                            if (int.Parse(entity.tankSkinID.tankSkinID) / 1000 < 5)
                            {
                                sandanFireR.gameObject.SetActive(true);
                                sandanFireR.enabled = true;
                                if (sandanFireShadowR.gameObject.activeSelf)
                                {
                                    sandanFireShadowR.enabled = true;
                                }
                            }
                            else
                            {
                                paodanFireR.gameObject.SetActive(true);
                                paodanFireR.enabled = true;
                                if (paodanFireShadowR.gameObject.activeSelf)
                                {
                                    paodanFireShadowR.enabled = true;
                                }
                            }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Turns off all three turret objects. Each caller then turns exactly one back on, except for
    /// shell type none, which leaves all of them hidden.
    /// </summary>
    void TurretEnable()
    {
        paodanFireR.gameObject.SetActive(false);
        daodanFireR.gameObject.SetActive(false);
        sandanFireR.gameObject.SetActive(false);
    }

    /// <summary>
    /// Recoil: the barrel jumps 0.2 back along its local forward axis, then DOTween moves it to the
    /// origin over half the tank's attackSpeed. For example, attackSpeed 0.8 gives 0.4 seconds.
    /// </summary>
    void FireEffect()
    {
        paota.localPosition = Vector3.forward * turretFireValue * -1.0f;
        paota.DOLocalMove(Vector3.zero, gameObject.GetEntity().attackSpeed.attackSpeed * 0.5f);
    }

    /// <summary>
    /// Runs when a Shell entity is created whose ID equals this tank's id.
    /// </summary>
    void tankFireEffect(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {

        if (entity.iD.ID == id)
        {
            FireEffect();
        }
    }
    //1.创建并附加特效到坦克身上
    void CreatInvincible(GameEntity entity)
    {
        // isCreat blocks a second effect while one is alive, and an entity without a GameObject
        // link has nothing to attach to.
        if (isCreat || !entity.hasGameObject)
        {
            return;
        }
        // The effect comes from the "p" pool and is linked to the entity through ParticalManger.
        var go = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(PathManager.invincible)).gameObject;
        UpdateParticalPosition.SetParent(go, entity.gameObject.gameObject.transform);
        go.transform.position = entity.position.position;

        isCreat = true;      

        MonoSingleton<ParticalManger>.Instance.SetLink(entity, go);
        // Other tanks keep the effect for their invincibility ticks divided by FPSCtrl.FPS; for
        // example, 180 ticks at 30 gives 6 seconds. The local player's tank always uses 6 seconds.
        // The same delay is used to clear isCreat.
        if (entity.iD.ID != MyInfoData.ID)
        {
            PoolManager.Pools["p"].Despawn(go.transform, entity.invincibleTime.tick / FPSCtrl.FPS);
            Invoke("SetCreat", entity.invincibleTime.tick / FPSCtrl.FPS);
        }
        else
        {
            PoolManager.Pools["p"].Despawn(go.transform, 6f);
            Invoke("SetCreat", 6f);
        }
    }

    /// <summary>
    /// Invoked by name from CreatInvincible, so renaming it breaks that Invoke without any compile
    /// error.
    /// </summary>
    void SetCreat()
    {
        isCreat = false;
    }
    
    /// <summary>
    /// Acts only when invincibility turns on or off. Turning it on applies the tint, spawns the
    /// effect and starts the range ring intro; turning it off removes the tint.
    /// </summary>
    void TankInvincibleState(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            if (entity.isInvincible)
            {
                if (!isInvincible)
                {
                    setTankInvincible(true);
                    CreatInvincible(entity);
                    initRangeImage();
                }
                isInvincible = true;
            }
            else
            {
                if (isInvincible)
                {
                    setTankInvincible(false);
                }
                isInvincible = false;
            }
        }
    }

    /// <summary>
    /// Changes the alpha of the Invincible inspector colour itself, then writes it to the hull and
    /// turret materials: 0.6 while invincible and 0 otherwise.
    /// </summary>
    void setTankInvincible(bool istrue)
    {
        if (istrue)
        {
            Invincible.a = 0.6f;
        }
        else
        {
            Invincible.a = 0;
        }
        if (tankR != null)
        {
            tankR.material.SetColor("_InvincibleColor", Invincible);
        }
        if (paodanFireR != null)
        {
            paodanFireR.material.SetColor("_InvincibleColor", Invincible);
        }
        if (daodanFireR != null)
        {
            daodanFireR.material.SetColor("_InvincibleColor", Invincible);
        }
        if (sandanFireR != null)
        {
            sandanFireR.material.SetColor("_InvincibleColor", Invincible);
        }
    }

    /// <summary>
    /// Latches on once the tank has any extra speed; nothing in this class sets it back to false.
    /// </summary>
    void moveTankEffect(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id && !hasMoveEffect)
        {
            if (entity.extraSpeed.extraSpeed > 0)
            {
                hasMoveEffect = true;
            }
        }
    }

    /// <summary>
    /// Toggles the move particle by speed once the latch is set. The move sound is started and
    /// stopped for every tank, not only the local player's.
    /// </summary>
    void CurrentMoveSpeed(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            if (hasMoveEffect && moveEffect != null)
            {

                if (entity.currentSpeed.currentSpeed != 0)
                {
                    if (!moveEffect.activeSelf)
                    {
                        moveEffect.SetActive(true);
                    }
                }
                else
                {
                    if (moveEffect.activeSelf)
                    {
                        moveEffect.SetActive(false);
                    }
                }
            }

            // Starting the sound sets the latch to the stopped-allowed state, so later nonzero
            // speeds play nothing until speed returns to 0.
            if (entity.currentSpeed.currentSpeed != 0)
            {
                if (moveSourcePlay)
                {
                    if (!AudioController.isMute)
                    {
                        MasterAudio.PlaySound3DAtVector3AndForget("move", transform.position, GlobalPersistanceData.Instance.SFXVolume);
                    }
                    moveSourceStop = true;
                    moveSourcePlay = false;
                    if (useSpeedupSkill)
                    {
                        if (!AudioController.isMute)
                        {
                            MasterAudio.PlaySound3DAtVector3AndForget("speedUp", transform.position, GlobalPersistanceData.Instance.SFXVolume);
                        }
                    }
                }
            }
            else
            {
                if (moveSourceStop)
                {
                    MasterAudio.StopAllOfSound("move");
                    moveSourcePlay = true;
                    moveSourceStop = false;
                    if (useSpeedupSkill)
                    {
                        MasterAudio.StopAllOfSound("speedUp");
                    }
                }
            }
        }
    }

    /// <summary>
    /// The aura shows while attack is above the level 0 Attack value from config; float.Parse
    /// throws if that text is not a number.
    /// </summary>
    void AttactEffectUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            if (AttactEffect != null)
            {
                if (entity.attack.attack > float.Parse(MyInfoData.getLevelData(0).Attack))
                {
                    if (!AttactEffect.activeSelf)
                    {
                        hasAttactEffect = true;
                        AttactEffect.SetActive(true);
                    }
                }
                else
                {
                    hasAttactEffect = false;
                    AttactEffect.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Other tanks always hide the ring. The local player's ring starts at its shoot range scale,
    /// fully opaque, for the ten-second intro.
    /// </summary>
    void initRangeImage()
    {
        if (rangeImage != null)
        {
            if (id != MyInfoData.ID)
            {
                if (rangeImage.gameObject.activeSelf)
                {
                    rangeImage.gameObject.SetActive(false);
                }
            }
            else
            {
                hasRangeImg = true;
                showTime = 10;
                currentRangeImgScale = gameObject.GetEntity().shootRange.shootRange;
                targetRangeImgScele = gameObject.GetEntity().shootRange.shootRange;
                rangeImage.gameObject.transform.localScale = Vector3.one * gameObject.GetEntity().shootRange.shootRange;
                rangeImage.gameObject.SetActive(true);
                if (rangeCanvasGroup != null)
                {
                    rangeCanvasGroup.alpha = 1;
                }
                startRangeImg = true;
                StartCoroutine(RangeImageStartRotine());
            }
        }
    }

    /// <summary>
    /// Waits one frame and then ten seconds, then fades the ring at 0.05 * lerpValue per frame.
    /// With lerpValue 1 that reaches the 0.05 snap after about 59 frames, and the coroutine then
    /// hides the ring and clears both flags.
    /// </summary>
    IEnumerator RangeImageStartRotine()
    {
        yield return null;
        yield return new WaitForSeconds(10);

        while (rangeCanvasGroup != null && rangeCanvasGroup.alpha > 0)
        {
            rangeCanvasGroup.alpha = Mathf.Lerp(rangeCanvasGroup.alpha, 0, 0.05f * FPSCtrl.lerpValue);
            if (rangeCanvasGroup.alpha <= 0.05f)
            {
                rangeCanvasGroup.alpha = 0;
            }
            yield return null;
        }
        rangeImage.gameObject.SetActive(false);
        hasRangeImg = false;
        startRangeImg = false;
    }

    /// <summary>
    /// Runs every frame from Update. It does nothing during the intro except ease the scale, and
    /// does nothing at all once hasRangeImg is false.
    /// </summary>
    void updateRangeImage()
    {
        if (hasRangeImg && !startRangeImg)
        {
            if (rangeCanvasGroup != null )
            {
                if (rangeImage != null)
                {
                    // During the show phase the ring stays opaque, and currentRangeShowTime counts
                    // up toward showTime.
                    if (currentRangeShowTime < showTime)
                    {
                        if (rangeCanvasGroup != null)
                        {
                            rangeCanvasGroup.alpha = 1;
                        }
                        if (!rangeImage.gameObject.activeSelf)
                        {
                            rangeImage.gameObject.SetActive(true);
                        }
                        currentRangeShowTime += Time.deltaTime;
                        if (currentRangeImgScale != targetRangeImgScele)
                        {
                            // Scale grows linearly with elapsed time. For example, from 3 to 4
                            // with showTime 1, the scale is 3.5 after 0.5 seconds and snaps to 4
                            // once within 0.002. When shrinking, target minus scale is already
                            // negative on the first frame, so the scale jumps straight to the
                            // target.
                            rangeImage.gameObject.transform.localScale = Vector3.one * currentRangeImgScale + 
                                Vector3.one * valueRangeImgScale*currentRangeShowTime/showTime;

                            if (targetRangeImgScele - rangeImage.gameObject.transform.localScale.x <= 0.002f)
                            {
                                rangeImage.gameObject.transform.localScale = Vector3.one * targetRangeImgScele;
                                    currentRangeImgScale = targetRangeImgScele;
                            }
                        }
                    }
                    else
                    {
                        // After showTime the ring fades at 0.05 * lerpValue per frame, and it is
                        // hidden once alpha falls to 0.05.
                        rangeCanvasGroup.alpha = Mathf.Lerp(rangeCanvasGroup.alpha, 0, 0.05f * FPSCtrl.lerpValue);
                        if (rangeCanvasGroup.alpha <= 0.05f)
                        {
                            rangeCanvasGroup.alpha = 0;
                            hasRangeImg = false;
                        }
                        if (!hasRangeImg)
                        {
                            rangeImage.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
        if (startRangeImg)
        {
            // During the intro, each frame blends the ring's scale toward the target. The starting
            // point is taken from rangeCanvasGroup's transform.
            rangeImage.gameObject.transform.localScale = Vector3.Lerp(rangeCanvasGroup.gameObject.transform.localScale, targetRangeImgScele * Vector3.one, 0.05f * FPSCtrl.lerpValue);
        }
    }
    
    /// <summary>
    /// On the local player's tank, a lock-on shows the ring again for one second and restarts the
    /// timer. The scale fields are left as they are.
    /// </summary>
    void ShootRangeFireEffectUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == MyInfoData.ID && entity.iD.ID == id)
        {
            if (entity.lockFire.fire)
            {
                hasRangeImg = true;
                showTime = 1;
                currentRangeShowTime = 0;
            }
        }
    }

    /// <summary>
    /// Starts a one-second scale change from the ring's current size to the new range. For example,
    /// going from 3 to 4 gives a value of +1.
    /// </summary>
    void ShootRangeUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == MyInfoData.ID && entity.iD.ID == id)
        {
            currentRangeImgScale = rangeImage.gameObject.transform.localScale.x;
            targetRangeImgScele = entity.shootRange.shootRange;
            valueRangeImgScale = targetRangeImgScele - currentRangeImgScale;//算出放大或者缩小的值
            hasRangeImg = true;
            showTime = 1;
            currentRangeShowTime = 0;
        }
    }

    /// <summary>
    /// The high mesh-shadow setting uses the mesh shadow renderers and turns the projector off.
    /// Every other setting uses the projector, with a resolution taken from VFXType: none 0, low 1,
    /// medium 2, high 3.
    /// </summary>
    void SelectShadowType()
    {
        Sp.GlobalShadowCullingMode = GlobalProjectorManager.ProjectionCulling.ProjectionVolumeBounds;
        if (GlobalPersistanceData.Instance.TankMeshShow.Value == TankMeshShadowEnum.high)
        {
            Sp.enabled = false;
            UseTankMeshShadow(true);
            return;
        }
        else
        {
            Sp.enabled = true;
            UseTankMeshShadow(false);
            switch (GlobalPersistanceData.Instance.VFXType.Value)
            {
                case VFXEnum.none:
                    Sp.GlobalShadowResolution = 0;
                    break;
                case VFXEnum.high:
                    Sp.GlobalShadowResolution = 3;
                    break;
                case VFXEnum.medium:
                    Sp.GlobalShadowResolution = 2;
                    break;
                case VFXEnum.low:
                    Sp.GlobalShadowResolution = 1;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Activates or deactivates the shadow objects. Render and the turret handlers enable shadow
    /// renderers only on active objects, so this call decides which shadows can ever appear.
    /// </summary>
    void UseTankMeshShadow(bool use)
    {
        tankShadowR.gameObject.SetActive(use);
        paodanFireShadowR.gameObject.SetActive(use);
        daodanFireShadowR.gameObject.SetActive(use);
        sandanFireShadowR.gameObject.SetActive(use);
    }

    /// <summary>
    /// Handles the local player's death and revival. Death sends analytics, updates the best kill
    /// count and reports leaderboard scores for the current mode; revival restarts the survival
    /// clock.
    /// </summary>
    void MyTankNoHealth(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity.iD.ID == id)
        {
            
            if (entity.hasNoHealth && entity.noHealth.noHealth)
            {

                GA_Ctrl.GameRank(ChartCtrl.MyRanking);
                endTime = Time.time;
                // The cast applies to the elapsed time before the division by 60. For example,
                // 125.7 seconds gives 125 / 60 + 1 = 3 and time_died 125, while 600 seconds or
                // more gives 11 or above, which is reported as 11.
                timeCount = (int)(endTime - startTime)/60 + 1;
                time_died = (int)(endTime-startTime);
                if (timeCount >= 11)
                {
                    LastRoundDiedGameTime = 11;
                    GA_Ctrl.MyTankDied(11, entity.level.Level);
                }
                else if(timeCount > 0 && timeCount < 11)
                {
                    LastRoundDiedGameTime = timeCount;
                    GA_Ctrl.MyTankDied(timeCount, entity.level.Level);
                }

                // The single-round kill record is updated only when it is beaten, and only then is
                // the achievement tip shown.
                if (MyAchievementData.Instance.MyKillBestValue.Value < ChartCtrl.MyKillCount)
                {
                    MyAchievementData.SetMyKillBestValue(ChartCtrl.MyKillCount);
                    if (AchievementGameCtrl.instance != null)
                    {
                        AchievementGameCtrl.instance.ShowTip("单局杀人数");
                    }
                }

                DiedLevel = entity.level.Level;

                // Each mode reports kills and the death level to its own boards; only MidLevel
                // also reports survival seconds.
                switch ((GlobalPersistanceData.GameMode)GlobalPersistanceData.CurrentGameMode)
                {
                    case GlobalPersistanceData.GameMode.Endless:
                        Leaderboard.instance.reportScore(ChartCtrl.MyKillCount, Leaderboard.instance.endless_bestkill);
                        Leaderboard.instance.reportScore(DiedLevel, Leaderboard.instance.endless_hilevel);
                        break;
                    case GlobalPersistanceData.GameMode.MidLevel:
                        Leaderboard.instance.reportScore(ChartCtrl.MyKillCount, Leaderboard.instance.warfog_bestkill);
                        Leaderboard.instance.reportScore(DiedLevel, Leaderboard.instance.warfog_hilevel);
                        Leaderboard.instance.reportScore(time_died, Leaderboard.instance.warfog_survival);
                        break;
                    case GlobalPersistanceData.GameMode.HighLevel:
                        Leaderboard.instance.reportScore(ChartCtrl.MyKillCount, Leaderboard.instance.hiarea_bestkill);
                        Leaderboard.instance.reportScore(DiedLevel, Leaderboard.instance.hiarea_hilevel);
                        break;
                    default:
                        break;
                }
            }
            // Reviving restarts the clock, so the next death measures only the new life.
            if (entity.hasNoHealth && !entity.noHealth.noHealth)
            {
                startTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Polls once per frame until Game Center reports authentication, then requests the player's
    /// stored scores for the current mode. The results come back through MyScoreFetched.
    /// </summary>
    IEnumerator WaitForAuthenticate()
    {
        yield return null;
        while (!KTGameCenter.SharedCenter().IsGameCenterAuthenticated())
        {
            yield return null;
        }
        switch (GlobalPersistanceData.CurrentGameMode)
        {
            case GlobalPersistanceData.GameMode.Endless:
                KTGameCenter.SharedCenter().FetchMyScore("best_kill");
                KTGameCenter.SharedCenter().FetchMyScore("Highest_Level");
                break;
            case GlobalPersistanceData.GameMode.MidLevel:
                KTGameCenter.SharedCenter().FetchMyScore("best_kill1");
                KTGameCenter.SharedCenter().FetchMyScore("Highest_Level1");
                KTGameCenter.SharedCenter().FetchMyScore("Survival_Time");
                break;
            case GlobalPersistanceData.GameMode.HighLevel:
                KTGameCenter.SharedCenter().FetchMyScore("best_kill2");
                KTGameCenter.SharedCenter().FetchMyScore("Highest_Level2");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Submits the local value only when it is higher than the fetched score. The leaderboard ID
    /// passed in is compared with the short names "best", "Highest" and "Survival", and the mode
    /// decides which board receives the submission. The error argument is not read.
    /// </summary>
    private void MyScoreFetched(string leaderboardId, int score, string error)
    {
        Debug.LogError("leaderboardId:" + leaderboardId);
        switch ((GlobalPersistanceData.GameMode)GlobalPersistanceData.CurrentGameMode)
        {
            case GlobalPersistanceData.GameMode.Endless:
                if (leaderboardId == "best")
                {
                    if (score < ChartCtrl.MyKillCount)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(ChartCtrl.MyKillCount, "best_kill");
                        Debug.LogError("开始上传分数:" + "best_kill");
                    }
                }
                else if (leaderboardId == "Highest")
                {
                    if (score < DiedLevel)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(DiedLevel, "Highest_Level");
                    }
                }
                break;
            case GlobalPersistanceData.GameMode.MidLevel:
                if (leaderboardId == "best")
                {
                    if (score < ChartCtrl.MyKillCount)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(ChartCtrl.MyKillCount, "best_kill1");
                        Debug.LogError("开始上传分数:" + "best_kill");
                    }
                }
                else if (leaderboardId == "Highest")
                {
                    if (score < DiedLevel)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(DiedLevel, "Highest_Level1");
                    }
                }
                else if (leaderboardId == "Survival")
                {
                    if (score < time_died)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(time_died, "Survival_Time");
                    }
                }
                break;
            case GlobalPersistanceData.GameMode.HighLevel:
                if (leaderboardId == "best")
                {
                    if (score < ChartCtrl.MyKillCount)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(ChartCtrl.MyKillCount, "best_kill2");
                        Debug.LogError("开始上传分数:" + "best_kill");
                    }
                }
                else if (leaderboardId == "Highest")
                {
                    if (score < DiedLevel)
                    {
                        KTGameCenter.SharedCenter().SubmitScore(DiedLevel, "Highest_Level2");
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The lock ring is hidden when guidance reaches the OnKillAi step.
    /// </summary>
    private void Guidancehide(GuidanceState state)
    {
        if(state == GuidanceState.OnKillAi)
        {
            LockRender.SetActive(false);
        }
    }

    IEnumerator WaitForShowTip()
    {
        yield return new WaitForSeconds(0.5f);
        if (AchievementGameCtrl.instance != null)
        {
            AchievementGameCtrl.instance.ShowTip("游戏局数");
            AchievementGameCtrl.instance.ShowTip("使用不同的皮肤游戏");
        }
    }

    /// <summary>
    /// The revive buff is shown only on the local player's tank. The first call instantiates it at
    /// the tank's origin, and later calls only reactivate it.
    /// </summary>
    void addReviveBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity == null || !entity.hasID ||entity == null)
        {
            return;
        }
        if (entity.iD.ID == MyInfoData.ID && entity.iD.ID == id)
        {
            if (buffGO == null)
            {
                buffGO = (GameObject)Instantiate(Resources.Load("buff"));
                buffGO.transform.parent = transform;
                buffGO.transform.localPosition = Vector3.zero;
                buffGO.transform.localRotation = Quaternion.identity;
            }
            else
            {
                if (!buffGO.activeSelf)
                {
                    buffGO.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Hides the revive buff when Revive is removed, as long as it has already been created.
    /// </summary>
    void removeReviveBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == MyInfoData.ID && entity.iD.ID == id && buffGO != null)
        {
            buffGO.SetActive(false);
        }
    }

    /// <summary>
    /// The brambles buff appears only while isOn is true and is parented to the tank's origin.
    /// Later adds reuse the same object.
    /// </summary>
    void addBramblesBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id && entity.bramblesPropSkill.isOn)
        {
            if (bramblesBuff == null)
            {
                bramblesBuff = (GameObject)Instantiate(Resources.Load<GameObject>("bramblesBuff"));
              
                bramblesBuff.transform.parent = transform;
                bramblesBuff.transform.localPosition = Vector3.zero;
                bramblesBuff.transform.localRotation = Quaternion.identity;
            }
            else
            {
                if (!bramblesBuff.activeSelf)
                {
                    bramblesBuff.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows the brambles buff the same way on a replace, so turning isOn on through an update also
    /// shows it; only removing the component hides it.
    /// </summary>
    void updateBramblesBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id && entity.bramblesPropSkill.isOn)
        {
            if (bramblesBuff == null)
            {
                bramblesBuff = (GameObject)Instantiate(Resources.Load<GameObject>("bramblesBuff"));

                bramblesBuff.transform.parent = transform;
                bramblesBuff.transform.localPosition = Vector3.zero;
                bramblesBuff.transform.localRotation = Quaternion.identity;
            }
            else
            {
                if (!bramblesBuff.activeSelf)
                {
                    bramblesBuff.SetActive(true);
                }
            }
        }
    }

    void removeBramblesBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id && bramblesBuff != null)
        {
            bramblesBuff.SetActive(false);
        }
    }
    /// <summary>
    /// The attack-speed buff is attached to the shell launch point, 0.15 behind it along its
    /// forward axis, so it moves with the turret rather than the hull.
    /// </summary>
    void addMoreAttackBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id && entity.moreAttackPropSkill.isOn)
        {
            if (MoreAttackBuff == null)
            {
                MoreAttackBuff = (GameObject)Instantiate(Resources.Load<GameObject>("MoreAttackEffect"));

                MoreAttackBuff.transform.parent = ShellTransform;
                MoreAttackBuff.transform.localPosition = Vector3.forward * (-0.15f);
                MoreAttackBuff.transform.localRotation = Quaternion.identity;
            }
            else
            {
                if (!MoreAttackBuff.activeSelf)
                {
                    MoreAttackBuff.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Shows the attack-speed buff the same way as addMoreAttackBuff when the component is replaced
    /// with isOn true.
    /// </summary>
    void updateMoreAttackBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id && entity.moreAttackPropSkill.isOn)
        {
            if (MoreAttackBuff == null)
            {
                MoreAttackBuff = (GameObject)Instantiate(Resources.Load<GameObject>("MoreAttackEffect"));

                MoreAttackBuff.transform.parent = ShellTransform;
                MoreAttackBuff.transform.localPosition = Vector3.forward * (-0.15f);
                MoreAttackBuff.transform.localRotation = Quaternion.identity;
            }
            else
            {
                if (!MoreAttackBuff.activeSelf)
                {
                    MoreAttackBuff.SetActive(true);
                }
            }
        }
    }

    void removeMoreAttackBuff(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        // Hides the attack-speed buff when the component is removed; the object is kept for reuse.
        if (entity.iD.ID == id && MoreAttackBuff != null)
        {
            MoreAttackBuff.SetActive(false);
        }
    }
    /// <summary>
    /// Resets the flag by writing the field directly, not by calling Replace. In Entitas a direct
    /// write raises no event, so this does not trigger the handler again.
    /// </summary>
    void updateHealthToFull(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id)
        {
            entity.currentHealthToFull.value = false;
            if (entity.iD.ID == MyInfoData.ID)
            {
                MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.levelup,GlobalPersistanceData.Instance.SFXVolume);
            }
            if (entity.iD.ID == MyInfoData.ID)
            {
                // The full-health effect is spawned from the "p" pool on the local player's tank
                // and returned to the pool after 1 second.
                var go = PoolManager.Pools["p"].Spawn(Resources.Load<GameObject>(PathManager.fullBlood)).gameObject;
                UpdateParticalPosition.SetParent(go, entity.gameObject.gameObject.transform);
                PoolManager.Pools["p"].Despawn(go.transform, 1);
            }
        }
    }

    /// <summary>
    /// For the local player's tank, a nonzero inGrass id halves the opacity of the hull and
    /// turrets, and 0 restores full opacity. The hull is changed only while its object is active.
    /// </summary>
    void inGrass(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        if (entity == null || !entity.hasID || entity == null)
        {
            return;
        }
        if (entity.iD.ID == id)
        {
            if (entity.iD.ID == MyInfoData.ID)
            {
                if (entity.inGrass.id != 0)
                {
                    if (tankR != null)
                    {
                        if (tankR.gameObject.activeSelf)
                        {
                            tankR.material.SetFloat("_Opacity", 0.5f);
                        }
                    }
                    if (paodanFireR != null)
                    {
                        paodanFireR.material.SetFloat("_Opacity", 0.5f);
                    }
                    if (daodanFireR != null)
                    {
                        daodanFireR.material.SetFloat("_Opacity", 0.5f);
                    }
                    if (sandanFireR != null)
                    {
                        sandanFireR.material.SetFloat("_Opacity", 0.5f);
                    }
                }
                else
                {
                    if (tankR != null)
                    {
                        if (tankR.gameObject.activeSelf)
                        {
                            tankR.material.SetFloat("_Opacity", 1);
                        }
                    }
                    if (paodanFireR != null)
                    {
                        paodanFireR.material.SetFloat("_Opacity", 1);
                    }
                    if (daodanFireR != null)
                    {
                        daodanFireR.material.SetFloat("_Opacity", 1);
                    }
                    if (sandanFireR != null)
                    {
                        sandanFireR.material.SetFloat("_Opacity", 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Logs when this tank loses BattlePetrifaction; gameEntity must already be assigned.
    /// </summary>
    private void TankPet_OnEntityRemoved(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == gameEntity.iD.ID)
        {
            Debug.LogError("remove");
        }
    }

    /// <summary>
    /// Logs when this tank gains BattlePetrifaction.
    /// </summary>
    private void TankPet_OnEntityAdded(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (entity.iD.ID == gameEntity.iD.ID)
        {
            Debug.LogError("add");
        }

    }

    /// <summary>
    /// Logs the component index and the previous and new components' text for a replaced component;
    /// ToString throws if either component is null.
    /// </summary>
    private void GameEntity_OnComponentReplaced(IEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        Debug.LogError(index);
        Debug.LogError(previousComponent.ToString());
        Debug.LogError(newComponent.ToString());
    }

}
