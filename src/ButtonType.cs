/// <summary>
/// State of a mode button on the main menu.
/// </summary>
public enum ButtonType
{
	none,
	playGame,
	free,
	Unlock
}
