/*
 * Game component with an entity's facing; ShellMoveSystem moves shells along rotation times
 * forward.
 */
using Entitas;
using UnityEngine;

[Game]
public class RotationComponent : IComponent {
    public Quaternion rotation;
}
