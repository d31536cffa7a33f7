/*
 * Game-context component holding one float speed value.
 */
using Entitas.CodeGeneration.Attributes;
using Entitas;

[Game]
public class FireSpeed : IComponent
{
    public float speed;
}
