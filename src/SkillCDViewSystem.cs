/*
 * Builds groups for tanks with a skill and for the SkillButton input entity, but Initialize and
 * Execute have empty bodies, so it changes nothing each frame.
 */
using UnityEngine;
using Entitas;
using UnityEngine.UI;

public class SkillCDViewSystem : IExecuteSystem ,IInitializeSystem{

    readonly GameContext gamectx;
    readonly InputContext inputctx;
    IGroup<GameEntity> gameEntity;
    IGroup<InputEntity> inputEntity;
    Image skillCd;
    public SkillCDViewSystem(Contexts ctx)
    {
        gamectx = ctx.game;
        inputctx = ctx.input;
        gameEntity = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank,GameMatcher.SkillType));
        inputEntity = inputctx.GetGroup(InputMatcher.AllOf(InputMatcher.SkillButton));
    }
	
    public void Initialize()
    {
    }
	public void Execute () {
	}
}
