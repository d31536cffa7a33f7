/*
 * Runs the SpeedUp, Charge and Shield skills every frame. For each tank with SkillType and
 * SkillPutDown, it pairs InputSkill entities by inputID and dispatches on their flag to SpeedUp,
 * Leap or Shield with the configuration for the entity's level. All three follow one pattern: on
 * Up with the cooldown at 0 they set it to cd*FPS ticks and apply the effect. They then count it
 * down by one tick per call and take the effect back once the remaining cooldown drops to about
 * (cd - time)*FPS, that is after roughly time seconds.
 */
using Entitas;
using UnityEngine;
using DG.Tweening;

public class SkillInputSystem : IInitializeSystem , IExecuteSystem{
    readonly InputContext ctx;
    readonly GameContext gamectx;
    IGroup<GameEntity> gameEntities;
    IGroup<InputEntity> skillinputEntity;
    IGroup<InputEntity> skills;
    InputEntity SpeedUpSkillEntity;
    InputEntity ShieldSkillEntity;
    InputEntity LeapSkillEntity;
    InputEntity ForceShootEntity;

    public SkillInputSystem(Contexts ctx)
    {
        this.ctx = ctx.input;
        gamectx = ctx.game;
        gameEntities = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SkillType,GameMatcher.SkillPutDown));
        skillinputEntity = this.ctx.GetGroup(InputMatcher.AllOf(InputMatcher.SkillButton));
        skills = this.ctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill));
    }

    public void Initialize()
    {
    }

    public void Execute () {
        foreach(var tankEntity in gameEntities.GetEntities())
        {   
            // The InputSkill group also holds xuliFire entities; none of the three flags below
            // matches them, so they are left to ForceShootInputSystem.
            foreach(var skillEntity in skills.GetEntities())
            {
                if(tankEntity.iD.ID == skillEntity.inputID.id)
                {
                   if(skillEntity.isInputSpeedUpSkill)
                    {
                        var speedUpConfig = MyInfoData.getSpeedUpConfigure(skillEntity.level.Level);
                        SpeedUp(skillEntity,tankEntity,speedUpConfig);
                    }
                    if(skillEntity.isInputChargeSkill)
                    {
                        var chargeConfig = MyInfoData.getChargeConfigure(skillEntity.level.Level);
                        Leap(skillEntity,tankEntity,chargeConfig);
                    }
                    if(skillEntity.isInputShieldSkill)
                    {
                        var shieldConfig = MyInfoData.getShieldConfigure(skillEntity.level.Level);
                        Shield(skillEntity,tankEntity,shieldConfig);
                    }
                }
            }
            
        }

    }

    void SpeedUp(InputEntity entity,GameEntity tank,SpeedUpConfigure speedUpConfig)
    {
        if(entity != null)
        {
            // Down does nothing; each skill fires only on release (Up) with its cooldown at 0.
            if(tank.skillPutDown.skillPutDowntype == SkillPutDownType.Down && entity.coolDown.tick <= 0 )
            {

            }
            if(tank.skillPutDown.skillPutDowntype == SkillPutDownType.Up && entity.coolDown.tick <= 0 ) 
            {
                // (int) applies to the parsed cd alone, so a cd of "8.5" at FPS 30 gives 240
                // ticks.
                entity.ReplaceCoolDown((int)float.Parse(speedUpConfig.cd) * FPSCtrl.FPS);
                // Adds addSpeed to the flat extra speed while keeping levelSpeed and percent.
                tank.ReplaceExtraSpeed(tank.extraSpeed.extraSpeed + float.Parse(speedUpConfig.addSpeed),tank.extraSpeed.levelSpeed,tank.extraSpeed.percent);
                tank.isSpeedUpEffect = true;
            }
            // This runs in the same call that started the cooldown, so the first tick is spent at
            // once: 300 becomes 299.
            if(entity.coolDown.tick > 0)
            {
                entity.coolDown.tick --;
                var speedCurrentCoolDown = entity.coolDown.tick;
                entity.ReplaceCoolDown(speedCurrentCoolDown);
                // The two bounds leave only tick == (int)(cd-time)*FPS, so the speed is taken back
                // exactly once; with cd 10, time 3 and FPS 30 that is tick 210, 90 ticks after the
                // start.
                if(speedCurrentCoolDown <= (int)(float.Parse(speedUpConfig.cd) - float.Parse(speedUpConfig.time)) * FPSCtrl.FPS
                    && speedCurrentCoolDown > (int)(float.Parse(speedUpConfig.cd) - float.Parse(speedUpConfig.time)) * FPSCtrl.FPS - 1)
                {
                    tank.ReplaceExtraSpeed(tank.extraSpeed.extraSpeed - float.Parse(speedUpConfig.addSpeed),tank.extraSpeed.levelSpeed,tank.extraSpeed.percent);
                    tank.isSpeedUpEffect = false;
                }
                if(speedCurrentCoolDown <= 0)
                {
                    entity.coolDown.tick = 0;
                    entity.ReplaceCoolDown(0);
                }
            }
        }
    }
    void Shield(InputEntity entity,GameEntity tank,ShieldConfigure shieldConfig)
    {
        if(entity != null)
        {
            if(tank.skillPutDown.skillPutDowntype == SkillPutDownType.Down && entity.coolDown.tick <= 0 )
            {

            }
            if(tank.skillPutDown.skillPutDowntype == SkillPutDownType.Up && entity.coolDown.tick <= 0 )
            {
                entity.ReplaceCoolDown((int)float.Parse(shieldConfig.cd) * FPSCtrl.FPS);
                if(tank.hasDamDown)
                {
                    // Replace keeps a single DamDown value if one is already present; otherwise it
                    // is added.
                    tank.ReplaceDamDown(float.Parse(shieldConfig.value));
                }else{
                    tank.AddDamDown(float.Parse(shieldConfig.value));
                }
            }
            if(entity.coolDown.tick > 0)
            {
                entity.coolDown.tick --;
                var ShieldCurrentCoolDown = entity.coolDown.tick;
                entity.ReplaceCoolDown(ShieldCurrentCoolDown);
                // Unlike SpeedUp this check has no lower bound, so it runs on every tick below the
                // threshold; hasDamDown limits RemoveDamDown to one call.
                if(ShieldCurrentCoolDown <= (int)(float.Parse(shieldConfig.cd) - float.Parse(shieldConfig.time)) * FPSCtrl.FPS )
                {
                    if(tank.hasDamDown)
                    {
                        tank.RemoveDamDown();
                    }
                }
                if(ShieldCurrentCoolDown <= 0)
                {
                    entity.coolDown.tick = 0;
                    entity.ReplaceCoolDown(0);
                }
            }
        }
    }
    void Leap(InputEntity entity,GameEntity tank,ChargeConfigure chargeConfig)
    {
        if(entity != null)
        {
            if(tank.skillPutDown.skillPutDowntype == SkillPutDownType.Down && entity.coolDown.tick <= 0 )
            {

            }
            if(tank.skillPutDown.skillPutDowntype == SkillPutDownType.Up && entity.coolDown.tick <= 0 )
            {
                entity.ReplaceCoolDown((int)float.Parse(chargeConfig.cd) * FPSCtrl.FPS);
                // The first value is distance/time and the second is the distance: distance "10"
                // over time "0.5" gives (20, 10).
                tank.AddCharging(float.Parse(chargeConfig.distance)/float.Parse(chargeConfig.time),float.Parse(chargeConfig.distance));
                tank.isChargeEffect = true;
            }
            if(entity.coolDown.tick > 0)
            {
                entity.coolDown.tick --;
                var leapCurrentCoolDown = entity.coolDown.tick;
                entity.ReplaceCoolDown(leapCurrentCoolDown);
                // Here the threshold is compared in float with no cast: cd 5, time 0.5 and FPS 30
                // give 150 - 15 = 135 ticks.
                if(leapCurrentCoolDown <= float.Parse(chargeConfig.cd) * FPSCtrl.FPS
                     - float.Parse(chargeConfig.time) * FPSCtrl.FPS)
                {
                    if(tank.hasCharging)
                    {
                        tank.RemoveCharging();
                    }
                    if(tank.isChargeEffect)
                    {
                        tank.isChargeEffect = false;
                    }
                }
                // Clamping to 0 readies the skill for the next Up.
                if(leapCurrentCoolDown <= 0)
                {
                    entity.coolDown.tick = 0;
                    entity.ReplaceCoolDown(0);
                }
            }
        }
    }
}
