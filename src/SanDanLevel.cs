/// <summary>
/// Shotgun level.
/// </summary>
public enum SanDanLevel
{
	level1,
	level2
}
