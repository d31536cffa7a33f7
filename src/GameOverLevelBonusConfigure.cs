using System;

/// <summary>
/// Level factor of the game over coins.
/// </summary>
[Serializable]
public class GameOverLevelBonusConfigure
{
	public string a;
}
