/// <summary>
/// Cannon level.
/// </summary>
public enum PaoDanLevel
{
	level1,
	level2
}
