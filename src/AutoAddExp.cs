/*
 * Game component with one float; AutoAddAIExpSystem adds it to AI tanks' experience.
 */
using Entitas;

[Game]
public class AutoAddExp : IComponent
{
	public float autoAddExp;
}
