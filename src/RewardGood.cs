/// <summary>
/// What a reward gives. Tables store the number: task rewards "0|n" are coin and "1|n" gem.
/// </summary>
public enum RewardGood
{
	coin,
	gem,
	exp,
	tankSkin,
	headSkin,
	coinBufferDouble,
	gemBufferDouble,
	expBufferDouble,
	coinBufferfive,
	gemBufferfive,
	expBufferfive
}
