/*
 * Registers this scene object as an Entitas game entity with prefab "wood", health 1000 and a
 * configurable ID, and drives a slider from its health ratio. Start creates and links the entity
 * and subscribes to updates on the group of entities with CurrentHealth; OnDestroy removes that
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestwoodCtrl : MonoBehaviour {
    private GameContext gamectx;
    private GameEntity entity;
    public Slider healthSlider;
    public int id = 1000;
    void Start () {
        gamectx = Contexts.sharedInstance.game;
        entity = gamectx.CreateEntity();
        gameObject.LinkEntity(entity);
        entity.AddHealth(1000);
        entity.AddID(id);
        entity.AddPrefab("wood");
        entity.AddRotation(Quaternion.identity);
        entity.AddPosition(transform.position);
        entity.AddCurrentHealth(1000);
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.CurrentHealth)).OnEntityUpdated += updateHealth;
        // Copies the main camera's rotation once so the slider faces the view.
        healthSlider.transform.rotation = Camera.main.transform.rotation;
    }
    private void updateHealth(Entitas.IGroup<GameEntity> group, GameEntity entity, int index, Entitas.IComponent previousComponent, Entitas.IComponent newComponent)
    {
        // The handler runs for every entity in the group, so only this object's ID moves the
        // slider; e.g. 250 of 1000 gives 0.25.
        if (entity.iD.ID == id)
        {
            healthSlider.value = entity.currentHealth.currentHealth / entity.health.Health;
        }
    }
    private void OnDestroy()
    {
        gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.CurrentHealth)).OnEntityUpdated -= updateHealth;
    }
    void Update () {
		
	}
}
