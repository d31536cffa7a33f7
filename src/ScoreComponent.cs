/*
 * Entitas Game component holding an integer score for an entity.
 */
using Entitas;

[Game]
public class ScoreComponent : IComponent {
    public int score;
}
