/// <summary>
/// Why a tank's health changes.
/// </summary>
public enum UpdateHealthType
{
	attackByBattleGas,
	mine,
	upLeveltoFull,
	upLevelAddHealth,
	healthProp,
	spikeweed
}
