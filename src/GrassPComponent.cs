/*
 * Empty flag component in the Game context; its presence alone carries meaning.
 */
using Entitas;

[Game]
public class GrassPComponent : IComponent {
}
