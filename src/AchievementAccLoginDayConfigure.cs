using System;

/// <summary>
/// One level of the login-days achievement; the table is read by index.
/// </summary>
[Serializable]
public class AchievementAccLoginDayConfigure
{
	public string Target;
	public string Award_Coin;
	public string Award_Diamond;
	public string Award_TankID;
}
