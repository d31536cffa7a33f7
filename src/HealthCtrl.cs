using UnityEngine;
using UnityEngine.UI;
using Entitas;

/// <summary>
/// The health bar over a tank: SetID ties it to the tank entity with that ID, and each frame the
/// fill shows its current health out of its full health.
/// </summary>
public class HealthCtrl : MonoBehaviour
{
    public Image fillImg;
    int id;
    IGroup<GameEntity> tanks;

    public void SetID(int id)
    {
        this.id = id;
        tanks = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.CurrentHealth));
    }

    void Update()
    {
        if (tanks == null || fillImg == null)
        {
            return;
        }
        foreach (GameEntity tank in tanks.GetEntities())
        {
            if (tank.iD.ID == id && tank.HasComponent(GameComponentsLookup.Health) && tank.health.Health > 0)
            {
                fillImg.fillAmount = Mathf.Clamp01(tank.currentHealth.currentHealth / tank.health.Health);
                return;
            }
        }
    }
}
