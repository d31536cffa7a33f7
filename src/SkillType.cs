/// <summary>
/// Skills a tank gains on level up; AIUpLevelSystem parses these names from the upgrade table.
/// </summary>
public enum SkillType
{
	Attack,
	AttackRange,
	AttackSpeed,
	AttenuationCoefficient,
	BagCount,
	Charge,
	Crit,
	Elastic,
	Health,
	Missile,
	MoveSpeed,
	Shell,
	ShellSpeed,
	Shield,
	ShootRange,
	Shotgun,
	speedUp,
	Through,
	xuliFire
}
