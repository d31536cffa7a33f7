/// <summary>
/// Kind of reward buffer.
/// </summary>
public enum BufferType
{
	coin,
	gem,
	exp
}
