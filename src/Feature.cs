/*
 * Wraps Entitas Systems; both constructors ignore any argument and add nothing.
 */
using Entitas;

public class Feature : Systems
{
	public Feature(string name) { }
	public Feature() { }
}
