/*
 * Whether a tank's skill key is Down or Up; AixuliFireSystem sets it to Up.
 */
using Entitas;
[GameAttribute]
public class SkillPutDownComponent : IComponent {
    public SkillPutDownType skillPutDowntype;
}
