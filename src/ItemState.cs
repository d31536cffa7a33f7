/// <summary>
/// State of a level reward item.
/// </summary>
public enum ItemState
{
	Get,
	unGet,
	unArrived
}
