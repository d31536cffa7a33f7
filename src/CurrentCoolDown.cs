/*
 * Frames left before the next wave; BattleSystem decrements it and reloads from CoolDown.
 */
using Entitas;

[Game]
public class CurrentCoolDown:IComponent {
    public int currentTick;
}
