/*
 * Entitas component of the Game context that holds one tankSkinID string per entity.
 */
using Entitas;

[Game]
public class TankSkinIDComponent : IComponent {
    public string tankSkinID;
}
