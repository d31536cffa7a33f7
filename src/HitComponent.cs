/*
 * Flag that HitSystem reacts to: nearby tanks take damage, then the entity is destroyed.
 */
using Entitas;

[Game]
public class HitComponent : IComponent {
}
