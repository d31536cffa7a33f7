/*
 * Field-less game component; only its presence on an entity is read.
 */
using Entitas;
using UnityEngine;

[GameAttribute]
public class ForceShootSkillComponent : IComponent { }
