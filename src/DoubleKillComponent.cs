/*
 * Kill-streak level and the time of the last counted kill.
 */
using System;
using Entitas;

[Game]
public class DoubleKillComponent : IComponent
{
    public int value;
    public DateTime dateTime;
}
