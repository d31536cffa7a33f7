using Entitas;


/// <summary>
/// Full air-drop refresh interval in frames.
/// </summary>
[Game]
public class CoolDownComponent:IComponent {
    public int tick;
}
