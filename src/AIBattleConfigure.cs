using System;

/// <summary>
/// Battle royale weights of an AI profile, keyed by ID.
/// </summary>
[Serializable]
public class AIBattleConfigure
{
	public string ID;
	public string X;
	public string Y;
}
