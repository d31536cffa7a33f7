/*
 * Empty flag component whose presence marks a Game entity.
 */
using Entitas;

[Game]
public class BattleAirDropctrlComponent : IComponent
{
}
