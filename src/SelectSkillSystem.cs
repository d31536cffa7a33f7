/*
 * Reacts to tanks collected with SkillType and Tank by replacing their skill input entity. Old
 * InputSkill entities with the tank's ID are flagged for destruction. A new input-context entity
 * is then built for the selected skill with a level, a zero cooldown and the tank's ID in inputID,
 * which the per-frame skill systems use to pair it with the tank. Levels come from the per-skill
 * entry in GlobalPersistanceData.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class SelectSkillSystem : ReactiveSystem<GameEntity>{

    readonly GameContext gamectx;
    readonly InputContext inputctx;
    IGroup<InputEntity> skills;
    public SelectSkillSystem(Contexts ctx):base(ctx.game)
    {
        gamectx = ctx.game;
        inputctx = ctx.input;
        skills = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSkill));
    }
    
     protected override void Execute (List<GameEntity> entities)
    {
        foreach(var tank in entities)
        {
            var skilltype = tank.skillType.skill;
            switch(skilltype)
            {
                case SkillTypeEnum.none:
                    break;
                case SkillTypeEnum.xuliFire:
                    // The tank's existing skill input entities are flagged before the new one is
                    // created, so the new entity is not flagged.
                    DestroyEntity(tank);
                    var xuliFireEntity = inputctx.CreateEntity();
                    // A stored level of 0 is raised to 1 before the ID check, so this also happens
                    // when the selecting tank is not the local player's.
                    if(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel.Value == 0){
                        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel.Value = 1;
                    }
                    // Only the local player's tank uses the persisted level; every other tank gets
                    // level 1.
                    if(tank.iD.ID == MyInfoData.ID)
                    {
                        xuliFireEntity.AddLevel(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.xuliFire].SkillLevel.Value);
                    }else{
                        xuliFireEntity.AddLevel(1);
                    }
                    xuliFireEntity.isInputSkill = true;
                    xuliFireEntity.isInputxuliFire = true;
                    xuliFireEntity.AddCoolDown(0);
                    xuliFireEntity.AddInputID(tank.iD.ID);
                    // inputCount and xuliTime start at 0 here because ForceShootInputSystem reads
                    // and replaces them every frame and expects them to be present.
                    xuliFireEntity.AddInputCount(0);
                    xuliFireEntity.AddxuliTime(0,0);
                    break;
                case SkillTypeEnum.SpeedUp:
                    DestroyEntity(tank);
                    var speedupEntity = inputctx.CreateEntity();
                    if(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel.Value == 0){
                        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel.Value = 1;
                    }
                    if(tank.iD.ID == MyInfoData.ID)
                    {
                        speedupEntity.AddLevel(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.SpeedUp].SkillLevel.Value);
                    }else{
                        speedupEntity.AddLevel(1);
                    }
                    speedupEntity.isInputSkill = true;
                    speedupEntity.isInputSpeedUpSkill =true;
                    speedupEntity.AddCoolDown(0);
                    speedupEntity.AddInputID(tank.iD.ID);
                    // SpeedUp, Shield and Charge entities get only a level, a cooldown and an
                    // inputID; SkillInputSystem tells them apart by their flag.
                    break;
                case SkillTypeEnum.Shield:
                    DestroyEntity(tank);
                    if(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel.Value == 0){
                        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel.Value = 1;
                    }
                    var shieldEntity = inputctx.CreateEntity();
                    if(tank.iD.ID == MyInfoData.ID)
                    {
                        shieldEntity.AddLevel(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Shield].SkillLevel.Value);
                    }else{
                        shieldEntity.AddLevel(1);
                    }
                    shieldEntity.isInputSkill = true;
                    shieldEntity.isInputShieldSkill =true;
                    shieldEntity.AddCoolDown(0);
                    shieldEntity.AddInputID(tank.iD.ID);
                    break;
                case SkillTypeEnum.Charge:
                    DestroyEntity(tank);
                    if(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel.Value == 0){
                        GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel.Value = 1;
                    }
                    var chargeEntity = inputctx.CreateEntity();
                    if(tank.iD.ID == MyInfoData.ID)
                    {
                        chargeEntity.AddLevel(GlobalPersistanceData.Instance.SkillDataDict[SkillTypeEnum.Charge].SkillLevel.Value);
                    }else{
                        chargeEntity.AddLevel(1);
                    }
                    chargeEntity.isInputSkill = true;
                    chargeEntity.isInputChargeSkill =true;
                    chargeEntity.AddCoolDown(0);
                    chargeEntity.AddInputID(tank.iD.ID);
                    break;
                // For none and any other value no input entity is created; for none the old
                // entities are not flagged either.
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Flags every InputSkill entity whose inputID equals the tank's ID, whatever its skill kind;
    /// it only sets isInputDestroy and destroys nothing itself.
    /// </summary>
    void DestroyEntity(GameEntity tank){
        foreach(var e in skills.GetEntities())
        {
            if(tank.iD.ID == e.inputID.id)
            {
                e.isInputDestroy = true;
            }
        }
    }

    protected override bool Filter (GameEntity entity)
    {
        // Only SkillType is checked again here; the collected entity is not checked for Tank a
        // second time.
        return entity.hasSkillType;
    }

    protected override ICollector<GameEntity> GetTrigger (IContext<GameEntity> context)
    {
        return context.CreateCollector (GameMatcher.AllOf(GameMatcher.SkillType,GameMatcher.Tank));
    }
}
