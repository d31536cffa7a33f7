/// <summary>
/// Revive by video, saved with ES2.
/// </summary>
public enum ReviveType
{
	none,
	normal,
	clickNotDone
}
