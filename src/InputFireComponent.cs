/*
 * Empty Input-context flag; unlike the W/A/S/D flags, it is not marked Unique.
 */
using Entitas;

[Input]
public class InputFireComponent : IComponent {
}
