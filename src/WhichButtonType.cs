/// <summary>
/// Which mode button on the main menu.
/// </summary>
public enum WhichButtonType
{
	limit,
	mid,
	hight,
	Christmas
}
