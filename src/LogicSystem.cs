/// <summary>
/// 游戏逻辑系统: every system of the battle, in the order a frame needs them: input first, then
/// the battle's rules (map, tanks, AI, shells, hits, pickups, health, levels), then views and
/// effects, and the cleanup last.
/// </summary>
public class LogicSystem : Feature
{
    /// <summary>
    /// A Feature runs the Execute of its systems in the order of these Add calls, so each line's
    /// position sets when in a frame that system runs.
    /// </summary>
    public LogicSystem(Contexts ctx)
    {
        //输入
        Add(new JoystickInputSystem(ctx));
        Add(new TankLockSystem(ctx));
        Add(new FirePutDownSystem(ctx));
        Add(new FireSystem(ctx));
        Add(new ForceShootInputSystem(ctx));
        Add(new SkillButtonSystem(ctx));
        Add(new SkillInputSystem(ctx));
        Add(new SelectSkillSystem(ctx));
        Add(new UpSkillSystem(ctx));
        Add(new PropInputSystem(ctx));
        Add(new AixuliFireSystem(ctx));
        Add(new SkillCDViewSystem(ctx));

        //地图和坦克
        Add(new CreateMapEntitySystem(ctx));
        Add(new CreateMapViewSystem(ctx));
        Add(new CreateTankViewSystem(ctx));
        Add(new CreateCharacterViewSystem(ctx));
        Add(new AIUpdateSystem(ctx));
        // MoveSpeedSystem is reactive: each Execute recomputes MoveSpeed for tanks whose
        // ExtraSpeed was added or replaced since its last run. A change made by a system above it
        // takes effect this frame, while one made by a later system waits until the next frame.
        Add(new MoveSpeedSystem(ctx));
        Add(new CharacterMoveSystem(ctx));
        Add(new BattleSystem(ctx));
        Add(new ChargingSystem(ctx));
        Add(new ChargingDistSystem(ctx));

        //炮弹
        Add(new CreatShellEntitySystem(ctx));
        Add(new BagCountSystem(ctx));
        Add(new CreateShellViewSystem(ctx));
        Add(new ShellMoveSystem(ctx));
        Add(new ShellDistitySystem(ctx));
        Add(new ShellElasticSystem(ctx));
        Add(new CreatHitSystem(ctx));
        Add(new HitSystem(ctx));
        Add(new ElasticSystem(ctx));
        Add(new ThroughSystem(ctx));
        Add(new ShellDestroySystem(ctx));

        //道具
        Add(new CreatPropSystem(ctx));
        Add(new CreatPropModleSystem(ctx));
        Add(new PropSkillSystem(ctx));
        Add(new CollisionSystem(ctx));
        // MagnetGoSystem lowers each magnet's HoldOnTime by one per Execute and flags it isDestroy
        // once it reads 0 or less. A magnet starting at 2 goes to 1, then 0, and is flagged on the
        // third Execute.
        Add(new MagnetGoSystem(ctx));

        //血量和等级
        Add(new UpdateCurrentHealthSystem(ctx));
        Add(new HealthSystem(ctx));
        Add(new NoHealthSystem(ctx));
        Add(new DoubleKillSystem(ctx));
        Add(new UpLevelSystem(ctx));
        Add(new AIUpLevelSystem(ctx));
        Add(new AutoAddAIExpSystem(ctx));
        Add(new InvincibleTimeCoolDownSystem(ctx));
        Add(new ReviveBuffSystem(ctx));
        Add(new GameOverSystem(ctx));

        //显示和特效
        Add(new RenderSystem(ctx));
        Add(new CreatFireEffectEntitySystem(ctx));
        Add(new CreatFireEffectSystem(ctx));
        Add(new CreatBrokenEffectEntitySystem(ctx));
        Add(new CreatBrokeEffectSystem(ctx));
        Add(new CreatChargingEffectEntitySystem(ctx));
        Add(new CreatChargingEffectSystem(ctx));
        Add(new CreatxuliFireEffectEntitySystem(ctx));
        Add(new CreateBattleAirViewDropSystem(ctx));
        Add(new CreateBattleAirDropPropViewSystem(ctx));
        Add(new DoubleKillViewSysytem(ctx));
        Add(new MoveCameraSystem(ctx));
        Add(new MoveYCameraSystem(ctx));

        //清理
        Add(new CleanGameObjectSystem(ctx));
        Add(new CleanGameEntitySystem(ctx));
        Add(new CleanInputEntitySystem(ctx));
    }
}
