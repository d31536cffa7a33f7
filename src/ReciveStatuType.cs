/// <summary>
/// State of an achievement's reward.
/// </summary>
public enum ReciveStatuType
{
	DontFinish,
	Finished,
	Recieved
}
