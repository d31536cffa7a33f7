/// <summary>
/// Kind of object a TankInfo marks.
/// </summary>
public enum GameObjectTypeEnum
{
	tank,
	barrel
}
