using Entitas;

/// <summary>
/// Which tank this one sees drawn.
/// </summary>
[Game]
public class RenderTimeComponent : IComponent {
    public Renderers renderers;

    /// <summary>
    /// The tank seen and whether it is drawn.
    /// </summary>
    public class Renderers {
        public int id;
        public bool isRenderer;
    }
}
