/// <summary>
/// State of a tank upgrade. NotLock is the page's name for a finished upgrade (TankUpgradePage
/// refreshes on it when TankUpgradeManager reports UpgradeSuccess), so the two are one value.
/// </summary>
public enum TankUpgradeState
{
	Upgrading,
	UpgradeSuccess,
	NotLock = UpgradeSuccess
}
