using Entitas;

/// <summary>
/// Frames the prop mode lasts.
/// </summary>
[Game]
public class PropCtrlTimeComponent : IComponent {
    public int time;
}
