/// <summary>
/// Match timer state.
/// </summary>
public enum TimingState
{
	Start,
	End
}
