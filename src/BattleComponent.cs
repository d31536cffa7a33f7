/*
 * Empty Game flag; BattleMonoCtrl tracks entities carrying it together with BattleValue.
 */
using Entitas;

[Game]
public class BattleComponent : IComponent
{
}
