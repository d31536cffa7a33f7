/// <summary>
/// What an AI tank is doing.
/// </summary>
public enum AIActionType
{
	gotoRandomPosition,
	findAirDrop,
	findBlood,
	findExp,
	escape,
	followAttack,
	useSkill
}
