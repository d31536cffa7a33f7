/// <summary>
/// Airdrop props of the battle royale mode.
/// </summary>
public enum BattlePropType
{
	none,
	blood,
	grass,
	moreAttack,
	petrifaction,
	bulletSpeed,
	rebound,
	throungh,
	shootRange,
	view
}
