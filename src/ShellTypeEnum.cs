/// <summary>
/// Shell kinds: PaoDan cannon, DaoDan missile, SanDan shotgun.
/// </summary>
public enum ShellTypeEnum
{
	none,
	PaoDan,
	DaoDan,
	SanDan
}
