using Entitas;

/// <summary>
/// Whether shells bounce.
/// </summary>
[Game]
public class ElasticComponent : IComponent {
    public bool elastic;
}
