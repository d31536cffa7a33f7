/*
 * Entitas Game component bundling AI tuning data: tick counters, a level string, an area, paired
 * current and limit times for follow, delayed lock, escape and follow, the related target IDs,
 * blood, damage and X/Y values.
 */
using Entitas;

[Game]
public class AIConfigureComponent : IComponent
{
	public int tick;
	public int currentTick;
	public string level;

	public float area;
	//触发时间 加随机

	public float currentFollowTime;
	public float followTime;

	public float bloodValue;
	public float escapeDistance;

	public bool findExp;
	public bool useSkill;

	public float currentDelayedLockTime;
	public float delayedLockTime;
	public int lockTargetID;

	public float currentDEscapeTime;
	public float dEscapeTime;
	public int escapeID;

	public float currentDFollowTime;
	public float dFollowTime;
	public int followID;

	public float hurt;

	public float Y;
	public float X;
}
