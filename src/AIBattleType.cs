/// <summary>
/// Goal of an AI tank in the battle royale mode.
/// </summary>
public enum AIBattleType
{
	none,
	gotoSafeArea
}
