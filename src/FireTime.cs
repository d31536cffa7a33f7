/*
 * Game-context component holding one float timer value.
 */
using Entitas.CodeGeneration.Attributes;
using Entitas;


[Game]
public class FireTime : IComponent
{
    public float timer;
}
