using System;

/// <summary>
/// Coins for a kill count at game over; kill counts above the table take the last row.
/// </summary>
[Serializable]
public class GameOverKillBonusConfigure
{
	public string kill;
	public string coin;
}
