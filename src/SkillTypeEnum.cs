/// <summary>
/// Active skill on the skill button.
/// </summary>
public enum SkillTypeEnum
{
	none,
	xuliFire,
	Shield,
	SpeedUp,
	Charge
}
