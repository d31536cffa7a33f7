using Entitas;

/// <summary>
/// Level of a tank (Game) or of a skill (Input).
/// </summary>
[Game, Input]
public class LevelComponent : IComponent {
    public int Level;
}
