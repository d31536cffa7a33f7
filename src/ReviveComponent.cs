using Entitas;

/// <summary>
/// Revive buff: frames it lasts, attack and crit it adds.
/// </summary>
[Game]
public class ReviveComponent : IComponent {
    public int cdTick;
    public float attackBuff;
    public float critBuff;
}
