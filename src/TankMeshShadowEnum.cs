/// <summary>
/// Tank shadow quality, saved with ES2.
/// </summary>
public enum TankMeshShadowEnum
{
	high,
	low
}
