using Entitas;

/// <summary>
/// Resources path of the prefab to show the entity with.
/// </summary>
[Game]
public class PrefabComponent : IComponent {
    public string prefabName;
}
