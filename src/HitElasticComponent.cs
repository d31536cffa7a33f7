/*
 * Empty flag component in the Game context, with no data of its own.
 */
using Entitas;

[Game]
public class HitElasticComponent : IComponent {
}
