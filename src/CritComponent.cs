/*
 * Crit value a shell carries; CreatHitSystem copies it onto its Hit entity.
 */
using Entitas;

[Game]
public class CritComponent : IComponent {
    public float crit;
}
