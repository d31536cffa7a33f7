using System;

/// <summary>
/// Shield skill values per skill level.
/// </summary>
[Serializable]
public class ShieldConfigure
{
	public string level;
	public string cd;
	public string time;
	public string value;
}
