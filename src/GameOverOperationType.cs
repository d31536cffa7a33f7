/// <summary>
/// What the player chose when the game was over.
/// </summary>
public enum GameOverOperationType
{
	gotoMainUI,
	restart,
	revive,
	gotoOffline
}
