/*
 * Unique field-less input component: Entitas allows at most one input entity to carry it.
 */
using Entitas;
[InputAttribute, Entitas.CodeGeneration.Attributes.Unique]
public class SkillButtonComponent : IComponent {}
