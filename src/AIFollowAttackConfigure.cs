using System;

/// <summary>
/// Follow time of an AI profile, keyed by ID.
/// </summary>
[Serializable]
public class AIFollowAttackConfigure
{
	public string ID;
	public string time;
}
