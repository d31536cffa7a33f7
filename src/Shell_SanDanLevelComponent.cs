/*
 * Game component holding a SanDanLevel value, either level1 or level2.
 */
using Entitas;

[Game]
public class Shell_SanDanLevelComponent : IComponent {
    public SanDanLevel level;
}
