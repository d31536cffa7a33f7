/// <summary>
/// Why a reward window is shown.
/// </summary>
public enum RewardType
{
	Achievement,
	UnLock,
	Extra,
	LevelUp,
	SignIn,
	Gift,
	WatchAd,
	Shop,
	Subscrib,
	Task
}
