/// <summary>
/// Effect quality, saved with ES2.
/// </summary>
public enum VFXEnum
{
	high,
	medium,
	low,
	none
}
