using Entitas;
using UnityEngine;

/// <summary>
/// Where a shell starts and where it aims.
/// </summary>
[Game]
public class TargetPosComponent : IComponent {
    public Vector3 start;
    public Vector3 end;
}
