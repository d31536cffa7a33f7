/*
 * Flag that makes an entity a magnet for MagnetGoSystem, which counts it down through HoldOnTime.
 */
using Entitas;

[Game]
public class MagnetGoComponent : IComponent {
}
