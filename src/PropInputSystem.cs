/*
 * Runs the prop spawn timers and the round countdown through singleton input entities. Initialize
 * turns on the blood, exp, mexp and magnet inputs, plus five prop-model inputs in HighLevel mode.
 * It gives each one PutDownOn, CoolDown and InputCount, then starts a countdown entity. Each
 * Execute grants the opening count after a map change, restarts a cooldown once a batch is spent,
 * and ticks the cooldowns down. In HighLevel mode it also counts down PropCtrl entities and turns
 * an expired one into a GameOver entity with the local player's score and level.
 */
using Entitas;
using UnityEngine;

public class PropInputSystem : IInitializeSystem, IExecuteSystem
{
    readonly InputContext ctx;

    /// <summary>
    /// Filled in Initialize and read every frame, so Initialize must run before Execute.
    /// </summary>
    InputEntity bloodInputEntity;
    InputEntity expInputEntity;
    InputEntity mExpInputEntity;
    InputEntity magnetEntity;

    /// <summary>
    /// Assigned only in HighLevel mode and null otherwise; Execute touches them only inside its
    /// HighLevel branch.
    /// </summary>
    InputEntity healthPropModleInputEntity;
    InputEntity grassPropModleInputEntity;
    InputEntity minePropModleInputEntity;
    InputEntity bramblesPropModleInputEntity;
    InputEntity moreAttackPropModleInputEntity;
    IGroup<GameEntity> maps;
    GameEntity mapEntity;
    IGroup<GameEntity> propGroups;
    IGroup<GameEntity> tankGroups;

    /// <summary>
    /// Pointer object that PropGuidance spawns on CreatDestination and destroys on OnEatEXP.
    /// </summary>
    GameObject expPartical;

    public PropInputSystem(Contexts ctx)
    {
        this.ctx = ctx.input;
        GameEvent.evtGameRebuildTank.AddListener(resetProp);
        GameEvent.evtGameGuidance.AddListener(PropGuidance);
    }

    public void Initialize()
    {
        // Setting these unique flags creates the singleton entities that the ...InputEntity
        // properties read below, so the flags must be set first.
        ctx.isBloodInput = true;
        ctx.isExpInput = true;
        ctx.isMExpInput = true;
        ctx.isMagnetInput = true;
        maps = Contexts.sharedInstance.game.GetGroup(GameMatcher.Map);
        if (maps.GetEntities().Length > 0)
        {
            mapEntity = maps.GetEntities()[maps.GetEntities().Length - 1];
        }
        bloodInputEntity = ctx.bloodInputEntity;
        expInputEntity = ctx.expInputEntity;
        mExpInputEntity = ctx.mExpInputEntity;
        magnetEntity = ctx.magnetInputEntity;
        addComponent(bloodInputEntity);
        addComponent(expInputEntity);
        addComponent(mExpInputEntity);
        addComponent(magnetEntity);

        propGroups = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.PropCtrl));
        tankGroups = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            ctx.isHealthPropModleInput = true;
            ctx.isGrassPropModleInput = true;
            ctx.isMinePropModleInput = true;
            ctx.isBramblesPropModleInput = true;
            ctx.isMoreAttackPropModleInput = true;
            healthPropModleInputEntity = ctx.healthPropModleInputEntity;
            grassPropModleInputEntity = ctx.grassPropModleInputEntity;
            minePropModleInputEntity = ctx.minePropModleInputEntity;
            bramblesPropModleInputEntity = ctx.bramblesPropModleInputEntity;
            moreAttackPropModleInputEntity = ctx.moreAttackPropModleInputEntity;
            addComponent(healthPropModleInputEntity);
            addComponent(grassPropModleInputEntity);
            addComponent(minePropModleInputEntity);
            addComponent(bramblesPropModleInputEntity);
            addComponent(moreAttackPropModleInputEntity);
        }
        initprop();
    }
    private void resetProp(bool istrue)
    {
        if (istrue)
        {
            initprop();
        }
    }
    private void initprop()
    {
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            MyLog.DebugLog("倒计时了", MyLog.LogColor.blue);
            GameEntity CountDown = Contexts.sharedInstance.game.CreateEntity();
            CountDown.isPropCtrl = true;
            // Counted in frames: PorpTimeConfig times FPS, e.g. 60 and 30 give 1800. Execute
            // removes one per frame, starting from the full value.
            CountDown.AddPropCtrlTime(AdMgr.PorpTimeConfig * FPSCtrl.FPS);
            Debug.LogError(AdMgr.PorpTimeConfig + "  " + FPSCtrl.FPS);
            CountDown.AddPropCtrlCurrentTime(AdMgr.PorpTimeConfig * FPSCtrl.FPS);
        }
    }
    public void Execute()
    {
        // The four base props are skipped during guidance; PropGuidance drives the exp prop by
        // hand instead.
        if (!GlobalPersistanceData.isGuidance)
        {
            //首次进入地图出生道具
            //血包
            FirstEnterMapBuildProp(bloodInputEntity, int.Parse(MyInfoData.getBloodConfigure(MyInfoData.num.ToString()).bornCount));
            //exp
            FirstEnterMapBuildProp(expInputEntity, int.Parse(MyInfoData.getExpConfigure(MyInfoData.num.ToString()).bornCount));
            //mexp
            FirstEnterMapBuildProp(mExpInputEntity, int.Parse(MyInfoData.getMExpConfigure(MyInfoData.num.ToString()).bornCount));
            //磁铁
            FirstEnterMapBuildProp(magnetEntity, int.Parse(MyInfoData.getMagnetConfigure(MyInfoData.num.ToString()).bornCount));
            // Per frame: grant the opening count, refill any input whose batch is spent, then tick
            // the cooldown.
            reSetPropCoolDown();
            updatePropCoolDown(bloodInputEntity);
            updatePropCoolDown(expInputEntity);
            updatePropCoolDown(mExpInputEntity);
            updatePropCoolDown(magnetEntity);
        }
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            // While noMove is set, the whole HighLevel part is skipped, so the prop-model
            // cooldowns and the round countdown stay frozen.
            if (JoystickInputSystem.noMove==true)
            {
                return;
            }
            reSetModlePropCoolDown();
            updatePropCoolDown(healthPropModleInputEntity);
            updatePropCoolDown(grassPropModleInputEntity);
            updatePropCoolDown(minePropModleInputEntity);
            updatePropCoolDown(bramblesPropModleInputEntity);
            updatePropCoolDown(moreAttackPropModleInputEntity);
            foreach (GameEntity item in propGroups.GetEntities())
            {
                if (item.propCtrlCurrentTime.cd > 0)
                {
                    if (GlobalPersistanceData.isGuidance)
                    {
                        // In guidance the value is replaced with itself, which holds the countdown
                        // still.
                        item.ReplacePropCtrlCurrentTime(item.propCtrlCurrentTime.cd);
                    }
                    else
                    {

                        item.ReplacePropCtrlCurrentTime(item.propCtrlCurrentTime.cd - 1);
                    }
                }
                else
                {
                    // A countdown at 0 or below is destroyed. AI movement and attack are switched
                    // off and a GameOver entity is created.
                    item.isDestroy = true;
                    GameEntity gameoveractuion = Contexts.sharedInstance.game.CreateEntity();
                    TestCtrl.instance.ai移动 = false;
                    TestCtrl.instance.ai攻击 = false;
                    gameoveractuion.isGameOver = true;
                    foreach (GameEntity gameEntity in tankGroups.GetEntities())
                    {
                        // Only the tank whose ID matches MyInfoData.ID supplies score and level,
                        // and a missing Score gives 0. If no tank matches, the GameOver entity
                        // carries only its flag. Level is read without a has-check.
                        if (gameEntity.iD.ID == MyInfoData.ID)
                        {
                            if (gameEntity.hasScore)
                            {
                                gameoveractuion.AddScore(gameEntity.score.score);
                            }
                            else
                            {
                                gameoveractuion.AddScore(0);
                            }
                            gameoveractuion.AddLevel(gameEntity.level.Level);
                            gameoveractuion.AddName("GameOver");
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses Add, not Replace, so each entity can pass through here only once.
    /// </summary>
    void addComponent(InputEntity e)
    {
        e.AddPutDownOn(false);
        e.AddCoolDown(0);
        e.AddInputCount(0);
    }
    void reSetModlePropCoolDown()
    {
        //血包
        if (healthPropModleInputEntity.coolDown.tick <= 0 && !healthPropModleInputEntity.putDownOn.isTrue)
        {
            // refreshTime times FPS is truncated to int, e.g. "2.5" at FPS 30 gives 75 ticks. The
            // config row comes from the chosen prop model, not the map number.
            healthPropModleInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle).refreshTime)));
            healthPropModleInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getPropsModleHealth(GlobalPersistanceData.Instance.healthPropsModle).refreshCount));
        }
        //草地
        if (grassPropModleInputEntity.coolDown.tick <= 0 && !grassPropModleInputEntity.putDownOn.isTrue)
        {
            grassPropModleInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getPropsModleGrass(GlobalPersistanceData.Instance.grassPropsModle).refreshTime)));
            grassPropModleInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getPropsModleGrass(GlobalPersistanceData.Instance.grassPropsModle).refreshCount));
        }
        //地雷
        if (minePropModleInputEntity.coolDown.tick <= 0 && !minePropModleInputEntity.putDownOn.isTrue)
        {
            minePropModleInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getPropsModleMine(GlobalPersistanceData.Instance.minePropsModle).refreshTime)));
            minePropModleInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getPropsModleMine(GlobalPersistanceData.Instance.minePropsModle).refreshCount));
        }
        //荆棘丛
        if (bramblesPropModleInputEntity.coolDown.tick <= 0 && !bramblesPropModleInputEntity.putDownOn.isTrue)
        {
            bramblesPropModleInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getPropsModleBrambles(GlobalPersistanceData.Instance.bramblesPropsModle).refreshTime)));
            bramblesPropModleInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getPropsModleBrambles(GlobalPersistanceData.Instance.bramblesPropsModle).refreshCount));
        }
        //爆能权杖
        if (moreAttackPropModleInputEntity.coolDown.tick <= 0 && !moreAttackPropModleInputEntity.putDownOn.isTrue)
        {
            moreAttackPropModleInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getPropsModleMoreAttack(GlobalPersistanceData.Instance.MoreAttackPropsModle).refreshTime)));
            moreAttackPropModleInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getPropsModleMoreAttack(GlobalPersistanceData.Instance.MoreAttackPropsModle).refreshCount));
        }
    }
    //最开始出生道具
    void reSetPropCoolDown()
    {
        //血包
        if (bloodInputEntity.coolDown.tick <= 0 && !bloodInputEntity.putDownOn.isTrue)
        {
            // Refill happens only when the cooldown has run out and PutDownOn is false, which is
            // after updatePropCoolDown has spent the batch. Both values are keyed by
            // MyInfoData.num.
            bloodInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getBloodConfigure(MyInfoData.num.ToString()).refreshTime)));
            bloodInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getBloodConfigure(MyInfoData.num.ToString()).refreshCount));
        }
        //exp
        if (expInputEntity.coolDown.tick <= 0 && !expInputEntity.putDownOn.isTrue)
        {
            expInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getExpConfigure(MyInfoData.num.ToString()).refreshTime)));
            expInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getExpConfigure(MyInfoData.num.ToString()).refreshCount));
        }
        //mexp
        if (mExpInputEntity.coolDown.tick <= 0 && !mExpInputEntity.putDownOn.isTrue)
        {
            mExpInputEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getMExpConfigure(MyInfoData.num.ToString()).refreshTime)));
            mExpInputEntity.ReplaceInputCount(int.Parse(MyInfoData.getMExpConfigure(MyInfoData.num.ToString()).refreshCount));
        }
        //磁铁
        if (magnetEntity.coolDown.tick <= 0 && !magnetEntity.putDownOn.isTrue)
        {
            magnetEntity.ReplaceCoolDown((int)(FPSCtrl.FPS * float.Parse(MyInfoData.getMagnetConfigure(MyInfoData.num.ToString()).refreshTime)));
            magnetEntity.ReplaceInputCount(int.Parse(MyInfoData.getMagnetConfigure(MyInfoData.num.ToString()).refreshCount));
        }
    }
    /// <summary>
    /// Trace with bornCount 3: the entity starts at tick 1, count 3, PutDownOn true. This frame
    /// tick drops to 0 and PutDownOn stays true. The next three frames take the count 3→2→1→0, and
    /// at 0 PutDownOn turns false, so the reset method starts a new cooldown the following frame.
    /// </summary>
    void updatePropCoolDown(InputEntity e)
    {
        if (e.coolDown.tick == 0 && e.inputCount.value > 0 && e.putDownOn.isTrue)
        {
            // Both counters are changed in place rather than through Replace, so no replaced event
            // fires for them.
            e.inputCount.value--;
            if (e.inputCount.value > 0)
            {
                e.ReplacePutDownOn(true);
            }
            else
            {
                e.ReplacePutDownOn(false);
            }
        }
        if (e.coolDown.tick > 0)
        {
            e.coolDown.tick--;
            if (e.coolDown.tick <= 0)
            {
                e.ReplacePutDownOn(true);
            }
        }
    }
    //引导中生成道具
    void PropGuidance(GuidanceState state)
    {
        // Gives the exp prop its opening count only if InputEnterNewMap is still set on it. It
        // then runs one refill and one tick, because Execute skips the base props during guidance.
        if (state == GuidanceState.CreatDestination)
        {
            MyLog.DebugLog("生成道具", MyLog.LogColor.blue);
            FirstEnterMapBuildProp(expInputEntity, int.Parse(MyInfoData.getExpConfigure(MyInfoData.num.ToString()).bornCount));
            reSetPropCoolDown();
            updatePropCoolDown(expInputEntity);
            //弓箭
            expPartical = GameObject.Instantiate(Resources.Load<GameObject>(PathManager.arrow));
            expPartical.transform.position = GuidanceSettingDate.expPos;
        }
        else if (state == GuidanceState.OnEatEXP)
        {
            // The null check makes OnEatEXP a no-op when no pointer exists.
            if (expPartical != null)
            {
                GameObject.Destroy(expPartical);
            }
        }
    }
    /// <summary>
    /// Detaches the two listeners that the constructor added.
    /// </summary>
    private void OnDestroy()
    {
        GameEvent.evtGameRebuildTank.RemoveListener(resetProp);
        GameEvent.evtGameGuidance.RemoveListener(PropGuidance);
    }

    /// <summary>
    /// Acts only while CreateMapEntitySystem's InputEnterNewMap flag is set, and clears it, so the
    /// opening count is granted once per map. With tick 1, the first unit is counted on the frame
    /// after the tick step brings it to 0.
    /// </summary>
    void FirstEnterMapBuildProp(InputEntity e, int count)
    {
        if (e.hasInputEnterNewMap&&e.inputEnterNewMap.value)
        {
            e.ReplaceInputCount(count);
            e.ReplacePutDownOn(true);
            e.ReplaceCoolDown(1);
            e.ReplaceInputEnterNewMap(false);
        }
    }
}
