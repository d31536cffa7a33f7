/*
 * Declares Game-context components: the Fire and FireEffect flags, and FirePutDown, which carries
 * a FirePutDownEnum value.
 */
using UnityEngine;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class FireComponent : IComponent  { }

[Game]
public class FireEffectComponent : IComponent  { }

[Game]
public class FirePutDownComponent : IComponent
{
    public FirePutDownEnum putdown;
}
