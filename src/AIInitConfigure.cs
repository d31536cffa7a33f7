using System;

/// <summary>
/// Which AI table a mode uses from a player level on: the row of gameMode with the highest level not above the player's. aiUpdateConfig lists the profiles a rebuilt AI picks from, separated by '|'.
/// </summary>
[Serializable]
public class AIInitConfigure
{
	public string gameMode;
	public string level;
	public string aiConfig;
	public string aiUpdateConfig;
}
