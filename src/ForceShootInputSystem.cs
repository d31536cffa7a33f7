/*
 * Runs the charged-fire (xuliFire) skill every frame. For each tank with a skill, it pairs input
 * entities flagged InputSkill and InputxuliFire by matching inputID, and calls UpdateKey to turn
 * the hold length into a tier in inputCount. It then plays that tier's shot sequence by adding,
 * replacing and removing the tank's xuliFireShell component and toggling isFire. The input entity
 * carries two counters: xuliTime.time counts held frames and xuliTime.i counts frames of the shot
 * sequence. Configuration values come from MyInfoData by level as strings and are parsed on each
 * use.
 */
using Entitas;
using UnityEngine;
using DG.Tweening;

public class ForceShootInputSystem : IInitializeSystem , IExecuteSystem{
    readonly InputContext ctx;
    readonly GameContext gamectx;
    IGroup<GameEntity> gameEntities;
    IGroup<InputEntity> skillinputEntity;
    IGroup<InputEntity> skills;
    InputEntity ForceShootInputEntity;

    public ForceShootInputSystem(Contexts ctx){
        this.ctx = ctx.input;
        gamectx = ctx.game;
        gameEntities = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.SkillType));
        skillinputEntity = this.ctx.GetGroup(InputMatcher.AllOf(InputMatcher.SkillButton));
        skills = this.ctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill,InputMatcher.InputxuliFire));
    }

    public void Initialize()
    {
    }

    public void Execute () {
        foreach(var tankEntity in gameEntities.GetEntities())
        {   
            foreach(var skillEntity in skills.GetEntities())
            {
                if(tankEntity.iD.ID == skillEntity.inputID.id)
                {
                    // The configuration is looked up again every frame from the skill entity's
                    // level.
                    var xuliFireConfig = MyInfoData.getXuliFireConfigure(skillEntity.level.Level);
                    // UpdateKey runs first so that a tier written on release is read by the switch
                    // below in the same frame.
                    UpdateKey(skillEntity,tankEntity,KeyCode.J,xuliFireConfig);
                    int count = skillEntity.inputCount.value;
                    // inputCount holds the charge tier; 0 means nothing is queued, and tiers 1 to
                    // 3 fire that many shells over successive frames, counted by xuliTime.i.
                    switch(count)
                    {
                        case 0:
                            break;
                        case 1:
                            // Tier 1 trace: on the first frame i becomes 1, so isFire is set and
                            // the shell component is added; on the second frame i becomes 2, so
                            // firing stops, the component is removed and both inputCount and i go
                            // back to 0.
                            var time = skillEntity.xuliTime.i;
                            time ++;
                            skillEntity.ReplacexuliTime(skillEntity.xuliTime.time,time);
                            if(skillEntity.xuliTime.i > 0 && skillEntity.xuliTime.i <= 1)
                            {
                                tankEntity.isFire = true;
                                // The first argument equals the tier and the second counts shots
                                // in the sequence: (2,1),(2,2) for tier 2 and up to (3,3) for tier
                                // 3.
                                tankEntity.AddxuliFireShell(1,1);
                            }
                            if(skillEntity.xuliTime.i > 1 && skillEntity.xuliTime.i <= 2)
                            {
                                tankEntity.isFire = false;
                                tankEntity.RemovexuliFireShell();
                                skillEntity.ReplaceInputCount(0);
                                time = 0;
                                skillEntity.ReplacexuliTime(skillEntity.xuliTime.time,time);
                            }
                            break;
                        // Tier 2 fires on frames i=1 and i=3, pauses on i=2 and clears everything
                        // on i=4.
                        case 2:
                           var  time1 = skillEntity.xuliTime.i;
                            time1 ++;
                            skillEntity.ReplacexuliTime(skillEntity.xuliTime.time,time1);
                             if(skillEntity.xuliTime.i > 0 && skillEntity.xuliTime.i <= 1)
                            {
                                tankEntity.isFire = true;
                                tankEntity.AddxuliFireShell(2,1);
                            }
                            if(skillEntity.xuliTime.i >= 2 && skillEntity.xuliTime.i < 3)
                            {
                                tankEntity.isFire = false;
                            }
                            if(skillEntity.xuliTime.i >= 3 && skillEntity.xuliTime.i < 4)
                            {
                                tankEntity.isFire = true;
                                // Replace, not Add, because the component was added on frame 1 and
                                // is still present.
                                tankEntity.ReplacexuliFireShell(2,2);
                            }
                            if(skillEntity.xuliTime.i >= 4 && skillEntity.xuliTime.i < 5)
                            {
                                tankEntity.isFire = false;
                                tankEntity.RemovexuliFireShell();
                                skillEntity.ReplaceInputCount(0);
                                time1 = 0;
                                skillEntity.ReplacexuliTime(skillEntity.xuliTime.time,time1);
                            }
                            break;
                        // Tier 3 fires on frames 1, 3 and 5, pauses on 2 and 4, and clears on 6.
                        case 3:
                            var time2 = skillEntity.xuliTime.i;
                            time2 ++;
                            skillEntity.ReplacexuliTime(skillEntity.xuliTime.time,time2);
                            if(skillEntity.xuliTime.i > 0 && skillEntity.xuliTime.i <= 1)
                            {
                                tankEntity.isFire = true;
                                tankEntity.AddxuliFireShell(3,1);
                            }
                            if(skillEntity.xuliTime.i >= 2 && skillEntity.xuliTime.i < 3)
                            {
                                tankEntity.isFire = false;
                            }
                            if(skillEntity.xuliTime.i >= 3 && skillEntity.xuliTime.i < 4)
                            {
                                tankEntity.ReplacexuliFireShell(3,2);
                                tankEntity.isFire = true;
                            }
                            if(skillEntity.xuliTime.i >= 4 && skillEntity.xuliTime.i < 5)
                            {
                                tankEntity.isFire = false;
                            }
                             if(skillEntity.xuliTime.i >= 5 && skillEntity.xuliTime.i < 6)
                            {
                                tankEntity.ReplacexuliFireShell(3,3);
                                tankEntity.isFire = true;
                            }
                             if(skillEntity.xuliTime.i >= 6 && skillEntity.xuliTime.i < 7)
                            {
                                tankEntity.isFire = false;
                                tankEntity.RemovexuliFireShell();
                                skillEntity.ReplaceInputCount(0);
                                time2 = 0;
                                skillEntity.ReplacexuliTime(skillEntity.xuliTime.time,time2);
                                // Only a tier-3 sequence lowers currentBagCount, by one, when it
                                // finishes.
                                var t = tankEntity.currentBagCount.value;
                                t--;
                                tankEntity.ReplaceCurrentBagCount(t);
                            }
                            break;
                    }    
                }
            }
             

        }

    }

        /// <summary>
        /// Hold-and-release state machine. While the key or the Down state is held, xuliTime.time
        /// counts frames; on release that count becomes the tier in inputCount, the cooldown starts
        /// and the counter resets. The cooldown then drops by one tick per call.
        /// </summary>
        void UpdateKey(InputEntity entity,GameEntity tank,KeyCode code,XuliFireConfigure xuliFireConfig){
            if(entity != null)
            {
                // Charging and releasing are gated on bagCount being positive; the cooldown
                // countdown below is not.
                if(tank.bagCount.bagCount > 0)
                {
                    // The keyboard path needs only J held and no cooldown; the on-screen path also
                    // needs currentBagCount above 0.
                    if((Input.GetKey(code) && entity.coolDown.tick <= 0)  || (tank.skillPutDown.skillPutDowntype == SkillPutDownType.Down && entity.coolDown.tick <= 0 && tank.currentBagCount.value > 0)) 
                    {
                        var a = entity.xuliTime.time;
                        a ++;
                        entity.ReplacexuliTime(a,entity.xuliTime.i);
                        // Only on the first held frame: the percent value becomes slowSpeed/100,
                        // so "50" gives 0.5, while extraSpeed and levelSpeed are kept.
                        if(entity.xuliTime.time > 0 && entity.xuliTime.time <= 1)
                        {
                            var b = tank.moveSpeed.speed;
                            tank.ReplaceExtraSpeed(tank.extraSpeed.extraSpeed,tank.extraSpeed.levelSpeed,float.Parse(xuliFireConfig.slowSpeed)/100);
                        }
                        // After FPS*time*4 held frames of an on-screen press, the state is forced
                        // to Up so the release branch below runs in this same call.
                        if(entity.xuliTime.time >= FPSCtrl.FPS * float.Parse(xuliFireConfig.time) * 4 &&
                            tank.skillPutDown.skillPutDowntype == SkillPutDownType.Down)
                        {
                            tank.ReplaceSkillPutDown(SkillPutDownType.Up);
                        }
                    }
                    if((Input.GetKeyUp(code) && entity.coolDown.tick <= 0) || (tank.skillPutDown.skillPutDowntype == SkillPutDownType.Up && entity.coolDown.tick <= 0))
                    {
                        // Tier from hold length, with FPS 30 and time "1": 1 to 29 frames gives 0,
                        // 30 to 59 gives 1, 60 to 89 gives 2, and 90 or more gives 3. At 0 frames
                        // no check matches and inputCount keeps its value, yet the reset below
                        // still runs.
                        if(entity.xuliTime.time > 0 && entity.xuliTime.time < FPSCtrl.FPS * float.Parse(xuliFireConfig.time))
                        {
                            entity.ReplaceInputCount(0);
                        }
                        if(entity.xuliTime.time >= FPSCtrl.FPS * float.Parse(xuliFireConfig.time) 
                            && entity.xuliTime.time < FPSCtrl.FPS * float.Parse(xuliFireConfig.time) * 2)
                        {
                            entity.ReplaceInputCount(1);
                        }
                        if(entity.xuliTime.time >= FPSCtrl.FPS * float.Parse(xuliFireConfig.time) * 2
                            && entity.xuliTime.time < FPSCtrl.FPS * float.Parse(xuliFireConfig.time) * 3)
                        {
                            entity.ReplaceInputCount(2);
                        }
                        if(entity.xuliTime.time >= FPSCtrl.FPS * float.Parse(xuliFireConfig.time) * 3)
                        {
                            entity.ReplaceInputCount(3);
                        }
                       var c = tank.moveSpeed.speed;
                        tank.ReplaceExtraSpeed(tank.extraSpeed.extraSpeed,tank.extraSpeed.levelSpeed,1);
                        // The cast applies to the parsed cd before multiplying, so a cd of "2.5"
                        // gives 2*FPS ticks.
                        entity.ReplaceCoolDown((int)float.Parse(xuliFireConfig.cd) * FPSCtrl.FPS);
                        entity.ReplacexuliTime(0,entity.xuliTime.i);
                        // With percent back at 1 and the state at None, neither the Down nor the
                        // Up branch re-enters on later frames until a new press.
                        tank.ReplaceSkillPutDown(SkillPutDownType.None);
                    }
                }
                // The field is decremented in place and then replaced so the change goes through
                // the entity; the clamp keeps the tick from staying below 0.
                if(entity.coolDown.tick > 0 )
                {
                    entity.coolDown.tick -- ;
                    var a = entity.coolDown.tick;
                    entity.ReplaceCoolDown(a);
                    if(a <= 0)
                    {
                        entity.coolDown.tick = 0;
                        entity.ReplaceCoolDown(0);
                    }
                }
            }    
            
        }
}
