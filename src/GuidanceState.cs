/// <summary>
/// Steps of the first-play guidance.
/// </summary>
public enum GuidanceState
{
	Start,
	CloseGameCam,
	CreatDestination,
	StartMove,
	OnEatEXP,
	OnUpSkill,
	OnKillAi,
	OnGuidFinish
}
