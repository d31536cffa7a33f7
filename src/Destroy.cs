/*
 * Cleanup flags: Destroy for game entities, InputDestroy for input entities.
 */
using Entitas;

[Game]
public class Destroy : IComponent { }

[Input]
public class InputDestroy : IComponent { }
