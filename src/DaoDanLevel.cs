/// <summary>
/// Missile level.
/// </summary>
public enum DaoDanLevel
{
	level1,
	level2
}
