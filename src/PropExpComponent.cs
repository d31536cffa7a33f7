/*
 * Dataless Game-context flag component: it holds no fields, only its presence counts.
 */
using Entitas;

[Game]
public class PropExpComponent : IComponent {
}
