using System;

/// <summary>
/// Row of the tank skin table: the factors a skin applies to the level stats, keyed by tankSkinID.
/// </summary>
[Serializable]
public class TankSkinConfigure
{
	public string tankSkinID;
	public string Health;
	public string Attack;
	public string MoveSpeed;
	public string AttackSpeed;
	public string ShootRange;
	public string ShellSpeed;
	public string BagCount;
	public string Crit;
	public string AttenuationCoefficient;
	public string AttackRange;
}
