using Entitas;
using UnityEngine;

/// <summary>
/// Fire at a locked point, and the point.
/// </summary>
[Game]
public class LockFireComponent : IComponent {
    public bool fire;
    public Vector3 position;
}
