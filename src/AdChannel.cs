/// <summary>
/// Ad network in use.
/// </summary>
public enum AdChannel
{
	upltv,
	admob
}
