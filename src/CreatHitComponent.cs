using Entitas;
using UnityEngine;

/// <summary>
/// Object a shell hit.
/// </summary>
[Game]
public class CreatHitComponent : IComponent {
    public GameObject hitObject;
}
