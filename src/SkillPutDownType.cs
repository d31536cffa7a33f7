/// <summary>
/// Skill button state.
/// </summary>
public enum SkillPutDownType
{
	None,
	Down,
	Up
}
