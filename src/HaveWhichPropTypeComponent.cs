using Entitas;

/// <summary>
/// Prop a tank carries and the battle prop it picked up.
/// </summary>
[Game]
public class HaveWhichPropTypeComponent : IComponent {
    public PropsModleType propsType;
    public bool type;
    public BattlePropType battlePropType;
}
