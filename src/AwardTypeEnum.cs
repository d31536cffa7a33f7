/// <summary>
/// Award flown to its counter.
/// </summary>
public enum AwardTypeEnum
{
	none,
	Coin,
	Diamond,
	TankSkin
}
