/*
 * Declares the CurrentHealth and CurrentHealthToFull components and handles a tank's death when
 * its current health is set to zero or below. The killer, found by matching hurtByWho's ID in the
 * Tank group, gains death experience from the victim's level, may level up (capped at 30) and gets
 * a kill added to its score outside guidance mode. Deaths on screen shake the camera and play a
 * sound. Magnet entities with the victim's ID get their hold time reset. For the local player,
 * HighLevel mode creates a revive-in-prop entity, and other modes create the GameOver entity read
 * by GameOverSystem. Every death ends by setting NoHealth to true, which drives NoHealthSystem and
 * CreatBrokenEffectEntitySystem.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[Game]
public class CurrentHealthComponent : IComponent {
    public float currentHealth;
}

[Game]
public class CurrentHealthToFullComponent : IComponent {
    public bool value;
}

public class HealthSystem : ReactiveSystem<GameEntity>{
    private readonly GameContext ctx;
    private IGroup<GameEntity> magnetGroup;
    private IGroup<GameEntity> tankGroup;
    private Vector3 screenPosition = Vector3.zero;
    public HealthSystem(Contexts ctx) : base(ctx.game)
    {
        this.ctx = ctx.game;
        magnetGroup = this.ctx.GetGroup(GameMatcher.AllOf(GameMatcher.MagnetGo));
        tankGroup = this.ctx.GetGroup(GameMatcher.AllOf(GameMatcher.Tank));
    }
    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity entity in entities)
        {
            // Health changes that leave a positive value are collected but cause nothing here.
            if (entity.currentHealth.currentHealth <= 0)
            {
                DeathExpConfigure deathExpConfigure = MyInfoData.getDeathExpConfigure(entity.level.Level);
                foreach (GameEntity t in tankGroup.GetEntities())
                {
                    // Without hurtByWho, for example a trap death, no tank is rewarded.
                    if (entity.hasHurtByWho && t.iD.ID == entity.hurtByWho.id)
                    {
                        // Example: current exp 80, reward 30, threshold 100. Since 110 is not
                        // below 100, the level goes up by one and current exp becomes 10. Only one
                        // level is gained per kill. At level 30 or above, an overflowing reward
                        // leaves exp unchanged.
                        if(t.currentExp.value + int.Parse(deathExpConfigure.Exp) < t.exp.Exp)
                        {
                            t.ReplaceCurrentExp(t.currentExp.value + int.Parse(deathExpConfigure.Exp));
                        }else if(t.level.Level < 30)
                        {
                            t.ReplaceLevel(t.level.Level + 1);
                            t.ReplaceCurrentExp(t.currentExp.value + int.Parse(deathExpConfigure.Exp) - t.exp.Exp);
                        }
                        //击中别人 击杀计数+1
                        if (!GlobalPersistanceData.isGuidance)
                        {
                            // Score works as a kill count; guidance mode adds no kills.
                            int score = t.score.score;
                            score++;
                            t.ReplaceScore(score);
                            if (t.iD.ID == MyInfoData.ID)
                            {
                                MyAchievementData.AddMyKillCount(1);
                                if (AchievementGameCtrl.instance != null)
                                {
                                    AchievementGameCtrl.instance.ShowTip("击杀坦克总数");
                                }
                            }
                        }
                    }
                }
                //死亡震动
                if (isInScreen(entity.position.position))
                {
                    // The shake and the destroy sound happen only when the death position is
                    // strictly inside the screen.
                    CameraShake();
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.destroy, entity.position.position, GlobalPersistanceData.Instance.SFXVolume);
                }
                //玩家死亡时，主动吸收手雷
                foreach (GameEntity t in magnetGroup.GetEntities())
                {
                    // Magnet entities are matched by the dying tank's ID, and their hold time is
                    // set to 0.
                    if (t.iD.ID == entity.iD.ID)
                    {
                        t.ReplaceHoldOnTime(0);
                    }
                }
                //生成游戏结束表现实体
                if (entity.iD.ID == MyInfoData.ID)
                {
                    ///如果是高阶模式 gameover 实体弹出（浮层弹出）弹出复活道具浮层  如果是重开 则保留原游戏结束面板效果
                    if(GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
                    {
                        // In HighLevel mode no GameOver entity is created here; the revive entity
                        // is created in its place.
                        GameEntity reviveInPropEntity = ctx.CreateEntity();
                        reviveInPropEntity.isReviveInProp = true;
                        reviveInPropEntity.AddReviveStatusInProp(true);

                        //复活清0
                        if (entity.hasDoubleKill)
                        {
                            // The streak count is reset to 0 and stamped with the current local
                            // time.
                            entity.ReplaceDoubleKill(0, System.DateTime.Now);
                        }
                        Debug.Log(EazyToRead.propRevive);
                        //复活清0
                        if (entity.hasDoubleKill)
                        {
                            entity.ReplaceDoubleKill(0, System.DateTime.Now);
                        }
                    }
                    else
                    {
                        // Name falls back to "Trap" and score to 0, so GameOverSystem, which
                        // requires Score, always collects this entity.
                        GameEntity gameOverEntity = ctx.CreateEntity();
                        gameOverEntity.isGameOver = true;
                        if (entity.hasHurtByWho)
                        {
                            gameOverEntity.AddName(entity.hurtByWho.name);
                        }
                        else
                        {
                            gameOverEntity.AddName("Trap");
                        }
                        if (entity.hasScore)
                        {
                            gameOverEntity.AddScore(entity.score.score);
                        }
                        else
                        {
                            gameOverEntity.AddScore(0);
                        }
                        gameOverEntity.AddLevel(entity.level.Level);
                    }
                    // Replacing NoHealth, even with the same true value, re-triggers the systems
                    // that react to Tank and NoHealth.
                    entity.ReplaceNoHealth(true);
                }
                else
                {
                    entity.ReplaceNoHealth(true);
                }
            }
        }
    }
    protected override bool Filter(GameEntity entity)
    {
        return entity.hasCurrentHealth;
    }
    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.CurrentHealth));
        
    }
    void CameraShake()
    {
        // DOTween shakes the camera for 1 second with strength 0.15 on each axis, vibrato 25 and
        // randomness 90, without snapping and with fade-out. On completion the local position is
        // reset to zero, which assumes the camera rests at its parent's origin.
        Camera.main.transform.DOShakePosition(1, new Vector3(0.15f, 0.15f, 0.15f), 25, 90, false, true).OnComplete(CameraShakeComlete);
    }
    void CameraShakeComlete()
    {
        Camera.main.transform.localPosition = Vector3.zero;
    }
    bool isInScreen(Vector3 position)
    {
        screenPosition = Camera.main.WorldToScreenPoint(position);
        // Unlike the effect systems, these bounds are strict, so points exactly on the edge count
        // as off screen.
        return screenPosition.x > 0 && screenPosition.x < Screen.width && screenPosition.y > 0 && screenPosition.y < Screen.height;
    }
}
