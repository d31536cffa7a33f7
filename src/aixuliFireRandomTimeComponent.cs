/*
 * The hold threshold AixuliFireSystem draws once per hold; it is removed when reached so the next
 * hold draws again.
 */
using Entitas;
[GameAttribute]
public class aixuliFireRandomTimeComponent : IComponent {
    public int value;
}
