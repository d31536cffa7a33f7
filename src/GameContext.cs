/*
 * Builds the Game context from the GameComponentsLookup count, names and types, numbering entities
 * from 0 and using SafeAERC reference counting.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

public sealed class GameContext : Entitas.Context<GameEntity> {

    public GameContext() : base(GameComponentsLookup.TotalComponents, 0, new Entitas.ContextInfo("Game", GameComponentsLookup.componentNames, GameComponentsLookup.componentTypes), (entity) => { return new Entitas.SafeAERC(entity); })
    {
    }
}
