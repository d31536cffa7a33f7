/*
 * Connects the on-screen SkillButton to the input context. Initialize creates the unique
 * SkillButton entity with inputCount and coolDown, registers pointer down and up handlers on the
 * button's EventTrigger and hides the button; Execute reads SkillButtonEntity, so Initialize must
 * run first. Pointer down and up set the count to 1 or 2 and the local tank's SkillPutDown to Down
 * or Up, which the skill systems act on. Each Execute also copies the cooldown of the local tank's
 * current skill input entity onto the button entity.
 */
using Entitas;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SkillButtonSystem : IInitializeSystem , IExecuteSystem{
    readonly InputContext inputctx;
    readonly GameContext gamectx;
    IGroup<GameEntity> gameEntity;
    IGroup<InputEntity> inputForceShootEntity;
    IGroup<InputEntity> inputSpeedUpEntity;
    IGroup<InputEntity> inputShieldEntity;
    IGroup<InputEntity> inputLeapEntity;
    InputEntity SkillButtonEntity;

    Button skillbtn;
    Text skillText;
    int time;
    public SkillButtonSystem(Contexts ctx)
    {   
        inputctx = ctx.input;
        gamectx = ctx.game;
        inputForceShootEntity = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputxuliFire,InputMatcher.InputSkill));
        inputSpeedUpEntity = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputSpeedUpSkill,InputMatcher.InputSkill));
        inputShieldEntity = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputShieldSkill,InputMatcher.InputSkill));
        inputLeapEntity = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.InputChargeSkill,InputMatcher.InputSkill));
        gameEntity = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.SkillType,GameMatcher.SkillPutDown));
    }

    public void Initialize()
    {
        // Setting the unique flag creates the single SkillButton entity that skillButtonEntity
        // returns on the next line.
        inputctx.isSkillButton = true;
        SkillButtonEntity = inputctx.skillButtonEntity;
        SkillButtonEntity.AddInputCount(0);
        SkillButtonEntity.AddCoolDown(0);
        // GameObject.Find returns only active objects, so the lookup must happen before the button
        // is hidden at the end of this method.
        skillbtn = GameObject.Find("SkillButton").GetComponent<Button>();
        EventTrigger eventTrigger = skillbtn.GetComponent<EventTrigger>();
        EventTrigger.Entry entry_PointerDown = new EventTrigger.Entry();
        EventTrigger.Entry entry_PointerUp = new EventTrigger.Entry();
        entry_PointerDown.eventID = EventTriggerType.PointerDown;
        entry_PointerUp.eventID = EventTriggerType.PointerUp; 
        //添加返回值为void ，传入一个baseEventData的回调函数
        entry_PointerDown.callback.AddListener((data) => { OnButtonDown((PointerEventData)data); });
        entry_PointerUp.callback.AddListener((data) => { OnButtonUp((PointerEventData)data); });
        //然后将Entry加入到eventTrigger 中的Trigger列表（eventTrigger.triggers）中
        eventTrigger.triggers.Add(entry_PointerDown);
        eventTrigger.triggers.Add(entry_PointerUp);


        // Hiding the button keeps its registered EventTrigger entries; they fire again once the
        // object is shown.
        skillbtn.gameObject.SetActive(false);
    }
    
    public void Execute () {
        // After a release (count 2) the counter goes up by one per call; when it passes 5, on the
        // sixth call, the button count and the local tank's state return to idle, so Up stays
        // visible to the skill systems for up to six frames.
        if(SkillButtonEntity.inputCount.value == 2)
        {
            time ++;
            if(time > 5)
            {
                SkillButtonEntity.ReplaceInputCount(0);
                foreach(var tank in gameEntity.GetEntities())
                {   
                    if(tank.iD.ID == MyInfoData.ID)
                    {
                        tank.ReplaceSkillPutDown(SkillPutDownType.None);
                    }
                }
                // time is reset only here, so if a new press changes the count before the sixth
                // call, the partial count carries over to the next release.
                time = 0;
            }
        }
        foreach(var tank in gameEntity.GetEntities())
        {   
            if(tank.iD.ID == MyInfoData.ID)
            {
                var skilltype = tank.skillType.skill;
                switch(skilltype)
                {
                    case SkillTypeEnum.none:
                        break;
                    case SkillTypeEnum.xuliFire:
                        foreach(var skillEntity in inputForceShootEntity.GetEntities())
                        {
                            if(skillEntity.inputID.id == tank.iD.ID)
                            {
                                // The button entity's cooldown mirrors the local tank's current
                                // skill; if several entities match, the last one copied wins.
                                SkillButtonEntity.ReplaceCoolDown(skillEntity.coolDown.tick);
                            } 
                        }
                        break;
                    case SkillTypeEnum.SpeedUp:
                        foreach(var skillEntity in inputSpeedUpEntity.GetEntities())
                        {
                            if(skillEntity.inputID.id == tank.iD.ID)
                            {
                                SkillButtonEntity.ReplaceCoolDown(skillEntity.coolDown.tick);
                            } 
                        }
                        break;
                    case SkillTypeEnum.Shield:
                        foreach(var skillEntity in inputShieldEntity.GetEntities())
                        {
                            if(skillEntity.inputID.id == tank.iD.ID)
                            {
                                SkillButtonEntity.ReplaceCoolDown(skillEntity.coolDown.tick);
                            } 
                        }
                        break;
                    case SkillTypeEnum.Charge:
                        foreach(var skillEntity in inputLeapEntity.GetEntities())
                        {
                            if(skillEntity.inputID.id == tank.iD.ID)
                            {
                                SkillButtonEntity.ReplaceCoolDown(skillEntity.coolDown.tick);
                            } 
                        }
                        break;
                }
            }
        }
    }

    private void OnButtonDown(PointerEventData data)
    {
        // Count 1 marks the press; only the tank whose ID equals MyInfoData.ID is switched to
        // Down.
        SkillButtonEntity.ReplaceInputCount(1);
        foreach(var tank in gameEntity.GetEntities())
        {   
            if(tank.iD.ID == MyInfoData.ID)
            {
                tank.ReplaceSkillPutDown(SkillPutDownType.Down);
            }
         }
    }

    private void OnButtonUp(PointerEventData data)
    {
        // Count 2 starts the release window that Execute counts.
        SkillButtonEntity.ReplaceInputCount(2);
        foreach(var tank in gameEntity.GetEntities())
        {   
           if(tank.iD.ID == MyInfoData.ID)
            {
                tank.ReplaceSkillPutDown(SkillPutDownType.Up);
            }
        }   
    }
}
