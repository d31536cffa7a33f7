/*
 * Field-less effect tags, plus SkillType, the skill value that the fire and charge systems compare
 * against.
 */
using Entitas;
using UnityEngine;

[GameAttribute]
public class ChargeEffectComponent : IComponent {}

[GameAttribute]
public class SpeedUpEffectComponent : IComponent {}

[GameAttribute]
public class ShielEffectComponent : IComponent {}

[GameAttribute]
public class SkillTypeComponent : IComponent {
    /// <summary>
    /// 1：蓄力（充能）
    /// 2：引力弹
    /// 3：散弹
    /// 4：护盾
    /// 5：加速
    /// 6：导弹大清洗
    /// </summary>
    public SkillTypeEnum skill;
}
