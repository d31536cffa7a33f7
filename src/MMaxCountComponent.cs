/*
 * Cap on live air-drop entities; a spawn wave stops once it is reached.
 */
using Entitas;

[Game]
public class MMaxCountComponent:IComponent {
    public int max;
}
