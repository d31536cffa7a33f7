/*
 * Entitas Game component holding a DaoDanLevel value for an entity.
 */
using Entitas;

[Game]
public class Shell_DaoDanLevelComponent : IComponent {
    public DaoDanLevel level;
}
