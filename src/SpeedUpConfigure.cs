using System;

/// <summary>
/// Speed-up skill values per skill level.
/// </summary>
[Serializable]
public class SpeedUpConfigure
{
	public string level;
	public string cd;
	public string time;
	public string addSpeed;
}
