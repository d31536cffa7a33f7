using System.Collections.Generic;
using Entitas;
using Xunit;

// The Entitas replacement and the generated code, through the game's own contexts and systems.
public class EntitasTests {

    static List<UpdateHealthObject> Heal(float health) {
        return new List<UpdateHealthObject> { new UpdateHealthObject { health = health, updateType = UpdateHealthType.upLevelAddHealth } };
    }

    static GameEntity Tank(GameContext game, float health, float currentHealth) {
        var tank = game.CreateEntity();
        tank.isTank = true;
        tank.AddHealth(health);
        tank.AddCurrentHealth(currentHealth);
        return tank;
    }

    [Fact]
    public void ReactiveSystemRunsOnlyOnEntitiesCollectedSinceItsLastExecuteThatPassItsFilter() {
        var contexts = new Contexts();
        var system = new UpdateCurrentHealthSystem(contexts);
        var tank = Tank(contexts.game, 100, 50);
        var emptyQueue = Tank(contexts.game, 100, 50);
        var notATank = contexts.game.CreateEntity();
        notATank.AddHealth(100);
        notATank.AddCurrentHealth(50);

        tank.ReplaceUpdateHealth(Heal(20));
        emptyQueue.ReplaceUpdateHealth(new List<UpdateHealthObject>());
        notATank.ReplaceUpdateHealth(Heal(20));
        system.Execute();

        Assert.Equal(70f, tank.currentHealth.currentHealth);
        Assert.Empty(tank.updateHealth.updateHealthList);
        Assert.Equal(50f, emptyQueue.currentHealth.currentHealth);
        Assert.Equal(50f, notATank.currentHealth.currentHealth);

        // Filling the list in place replaces no component, so nothing is collected.
        tank.updateHealth.updateHealthList.AddRange(Heal(10));
        system.Execute();
        Assert.Equal(70f, tank.currentHealth.currentHealth);

        // A replacement is collected again; the heal is capped at Health.
        tank.ReplaceUpdateHealth(Heal(50));
        system.Execute();
        Assert.Equal(100f, tank.currentHealth.currentHealth);
    }

    [Fact]
    public void CleanGameEntitySystemDestroysTheEntitiesMarkedDestroyAndGroupsFollowThemOut() {
        var contexts = new Contexts();
        var game = contexts.game;
        var system = new CleanGameEntitySystem(contexts);
        var tanks = game.GetGroup(GameMatcher.Tank);
        var removed = new List<GameEntity>();
        tanks.OnEntityRemoved += (group, entity, index, component) => removed.Add(entity);

        var doomed = game.CreateEntity();
        doomed.isTank = true;
        var kept = game.CreateEntity();
        kept.isTank = true;
        Assert.Equal(2, tanks.count);

        doomed.isDestroy = true;
        Assert.True(doomed.isEnabled);
        system.Execute();

        Assert.False(doomed.isEnabled);
        Assert.False(tanks.ContainsEntity(doomed));
        Assert.Equal(new[] { kept }, tanks.GetEntities());
        Assert.Equal(new[] { doomed }, removed);
        Assert.Equal(1, game.count);
        Assert.Same(kept, game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank)).GetSingleEntity());

        // Nothing more is marked, so the next run destroys nothing.
        system.Execute();
        Assert.True(kept.isEnabled);
        Assert.Equal(1, tanks.count);
    }

    [Fact]
    public void UniqueAccessorsOfInputContextKeepAtMostOneEntityPerFlag() {
        var input = new Contexts().input;
        var bloodInputs = input.GetGroup(InputMatcher.BloodInput);

        input.isBloodInput = true;
        input.isBloodInput = true;
        Assert.Equal(1, bloodInputs.count);
        Assert.Same(bloodInputs.GetSingleEntity(), input.bloodInputEntity);
        Assert.True(input.bloodInputEntity.isBloodInput);

        input.isSkillButton = true;
        Assert.Equal(2, input.count);
        Assert.NotSame(input.bloodInputEntity, input.skillButtonEntity);

        input.isBloodInput = false;
        input.isBloodInput = false;
        Assert.Null(input.bloodInputEntity);
        Assert.False(input.isBloodInput);
        Assert.Equal(0, bloodInputs.count);
        Assert.True(input.isSkillButton);
        Assert.Equal(1, input.count);
    }
}
