/*
 * Entitas Game component holding an entity's world position; ShellMoveSystem advances it each
 * frame.
 */
using Entitas;
using UnityEngine;

[Game]
public class PositionComponent : IComponent {
    public Vector3 position;
}
