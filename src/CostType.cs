/// <summary>
/// How a tank is paid for.
/// </summary>
public enum CostType
{
	none,
	Coin,
	Gem,
	WatchVideo
}
