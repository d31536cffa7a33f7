/*
 * Stores a tank's experience accumulated toward its next level.
 */
using UnityEngine;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class CurrentExpComponent : IComponent {
    public int value;
}
