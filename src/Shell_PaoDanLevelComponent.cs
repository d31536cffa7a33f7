/*
 * Entitas Game component holding a PaoDanLevel value for an entity.
 */
using Entitas;

[Game]
public class Shell_PaoDanLevelComponent : IComponent {
    public PaoDanLevel level;
}
