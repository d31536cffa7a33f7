using System;

/// <summary>
/// Exp a killer gets for a tank of this level.
/// </summary>
[Serializable]
public class DeathExpConfigure
{
	public string level;
	public string Exp;
}
