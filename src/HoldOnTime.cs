using Entitas;

/// <summary>
/// How long a battle item lasts.
/// </summary>
[Game]
public class HoldOnTime : IComponent {
    public float value;
}
