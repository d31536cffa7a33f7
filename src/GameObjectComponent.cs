using Entitas;
using UnityEngine;

/// <summary>
/// The scene object of the entity.
/// </summary>
[Game]
public class GameObjectComponent : IComponent {
    public GameObject gameObject;
}
