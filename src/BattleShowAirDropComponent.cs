/*
 * Game flag; BattleAirDropPropCtrl shows the crate when true, the prop when false.
 */
using Entitas;
using UnityEngine;
[Game]
public class BattleShowAirDropComponent : IComponent {

    public bool value;
}
