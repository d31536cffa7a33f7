/*
 * How many loop passes a controller's spawn wave allows before BattleSystem stops.
 */
using Entitas;


[Game]
public class CreateCountComponent:IComponent {
    public int count;
}
