/*
 * Declares two components: a boolean call-time flag and a battle configuration record with timing,
 * length, damage and zone type.
 */
using Entitas;
public class BattleCallTimeComponent : IComponent
{

    public bool value;
}
public class BattleComfigureComponent : IComponent
{
	public int index;
	//长度
	public float length;

	public float moveTime;
	public float holdOnTime;
	//伤害
	public float hurt;

	public float callTime;
	public float buildSafeAreaTimep;
	//0,代表危险区 1,代表安全区

	public int type;
}
