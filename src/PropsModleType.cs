/// <summary>
/// Props of the prop mode.
/// </summary>
public enum PropsModleType
{
	none,
	Health,
	Brambles,
	MoreAttack,
	Mine,
	Grass
}
