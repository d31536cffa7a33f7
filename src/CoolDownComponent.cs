using Entitas;


/// <summary>
/// Full air-drop refresh interval in frames; on Input entities, the frames left before an input can act again.
/// </summary>
[Game, Input]
public class CoolDownComponent:IComponent {
    public int tick;
}
