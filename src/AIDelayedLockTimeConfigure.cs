using System;

/// <summary>
/// Delays in seconds before an AI locks, escapes or follows, keyed by AI profile ID.
/// </summary>
[Serializable]
public class AIDelayedLockTimeConfigure
{
	public string ID;
	public string dLockTime;
	public string dEscapeTime;
	public string dFollowTime;
}
