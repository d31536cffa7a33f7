using UnityEngine;

/// <summary>
/// Firebase 事件统计
/// </summary>
public class FirebaseLogEvent:MonoSingleton<FirebaseLogEvent> {

	public void LogEvent(string category, string label, string value = "")
    {
    }

	/// <summary>
	/// 耳机是否插入
	/// </summary>
	/// <returns></returns>
	public static bool IsHeadSetPlugging()
	{
		// ret is fixed at "0", so this always returns false.
		string ret = "0";
		if (ret == "0") //未插入
		{
			return false;
		}
        //插入
        return true;
	}

	public static void PauseOtherAppMusic()
	{
    }
}
