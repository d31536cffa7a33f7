/// <summary>
/// State of a tank upgrade.
/// </summary>
public enum TankUpgradeState
{
	NotLock,
	Upgrading,
	UpgradeSuccess
}
