using System;

/// <summary>
/// One level of the shells-fired achievement; the table is read by index.
/// </summary>
[Serializable]
public class AchievementShootShellCountConfigure
{
	public string Target;
	public string Award_Coin;
	public string Award_Diamond;
	public string Award_TankID;
}
