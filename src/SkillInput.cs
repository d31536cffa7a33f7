/*
 * Input components for skill presses: field-less tags for the skill kinds, the pressing tank's ID,
 * and xuliTime.
 */
using Entitas;
using UnityEngine;
[InputAttribute]
public class InputSkill : IComponent{}

[InputAttribute]
public class InputSpeedUpSkill : IComponent{}

[InputAttribute]
public class InputShieldSkill : IComponent{}

[InputAttribute]
public class InputChargeSkill : IComponent{}

[InputAttribute]
public class InputxuliFire : IComponent{}

[InputAttribute]
public class InputID : IComponent{
	public int id;
}

[InputAttribute]
public class xuliTime : IComponent{
	/// <summary>
	/// AixuliFireSystem compares time directly against the tank's aixuliFireRandomTime value.
	/// </summary>
	public int time;
	public int i;
}
