using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Set while its input is on; one entity at most carries it.
/// </summary>
[Input, Unique]
public class BramblesPropModleInputComponent : IComponent {
}
