/// <summary>
/// Kind of analytics event.
/// </summary>
public enum HwAnalyticEventType
{
	basic
}
