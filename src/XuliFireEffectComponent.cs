/*
 * Field-less game component; its presence is the only data it carries.
 */
using Entitas;
using UnityEngine;

[GameAttribute]
public class XuliFireEffectComponent : IComponent {}
