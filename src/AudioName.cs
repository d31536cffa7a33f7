/// <summary>
/// Sound clips played through AudioController; the value's name is the clip name.
/// </summary>
public enum AudioName
{
	button,
	ButtonClickback,
	skinbutton,
	coinsget,
	getgems,
	levelup,
	fly,
	Settlementout,
	comeout,
	open,
	second,
	go,
	mainmenu,
	game,
	demo,
	shot,
	shellShot,
	missileShot,
	shotgunShot,
	shellReady,
	smallExplosion,
	destroy,
	shield,
	kill1,
	kill2,
	kill3,
	kill4,
	kill5,
	kill6,
	kill7,
	kill8
}
