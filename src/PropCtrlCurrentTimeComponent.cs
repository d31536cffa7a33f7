using Entitas;

/// <summary>
/// Frames left of the prop mode.
/// </summary>
[Game]
public class PropCtrlCurrentTimeComponent : IComponent {
    public int cd;
}
