/// <summary>
/// Which mode button on the main menu.
/// </summary>
public enum WhichButtonType
{
	// no free play clicked yet: a plain purchase then starts no mode (MainMenuUICtrl.FreeCallBackRotine)
	none,
	limit,
	mid,
	hight,
	Christmas
}
