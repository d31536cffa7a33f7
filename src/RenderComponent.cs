using Entitas;

/// <summary>
/// Whether the tank is drawn.
/// </summary>
[Game]
public class RenderComponent : IComponent {
    public bool isRender;
}
