using System;

/// <summary>
/// Row of the tank level table: row i holds the exp to the next level and the stats a tank gains at level i; row 0 is the base.
/// </summary>
[Serializable]
public class LogicData
{
	public string Exp;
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
	public string Through;
	public string Elastic;
}
