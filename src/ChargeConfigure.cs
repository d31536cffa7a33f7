using System;

/// <summary>
/// Charge skill values per skill level.
/// </summary>
[Serializable]
public class ChargeConfigure
{
	public string level;
	public string cd;
	public string distance;
	public string time;
}
