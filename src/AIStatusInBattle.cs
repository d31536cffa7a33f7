/// <summary>
/// Where an AI tank is against the battle royale safe area.
/// </summary>
public enum AIStatusInBattle
{
	none,
	inSafeArea,
	outSafeArea,
	inNextSafeArea
}
