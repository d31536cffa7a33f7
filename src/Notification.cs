/*
 * Holds a persisted notification switch and four interval flags for 24, 48, 72 and 168, all kept
 * in ES2 storage under string keys. Start reads the switch. Init refreshes the interval flags and,
 * when the switch is on, calls Notity, which sets the switch and writes it back. An interval flag
 * is cleared once a start time is stored under its key and TjTools reports a positive seconds
 * count from that time to now. isNotifi is read from storage only in Start, so Init sees the
 * stored switch only after Start has run.
 */
using UnityEngine;
using System;
public class Notification : MonoBehaviour {

	public bool isNotifi;
	public static Notification instance;

    private bool isNotifi24;
    private bool isNotifi48;
    private bool isNotifi72;
    private bool isNotifi168;

    private string notiKey = "isNotification";

    /// <summary>
    /// Keys under which a start DateTime for each interval may be stored; this class only reads
    /// them, through ES2.Exists and ES2.Load.
    /// </summary>
    private string notification24 = "notification24";
    private string notification48 = "notification48";
    private string notification72 = "notification72";
    private string notification168 = "notification168";

    /// <summary>
    /// Keys for the four flags themselves, separate from the start-time keys above.
    /// </summary>
    private string isNotifi24Key = "isNotifi24Key";
    private string isNotifi48Key = "isNotifi48Key";
    private string isNotifi72Key = "isNotifi72Key";
    private string isNotifi168Key = "isNotifi168Key";

    // Use this for initialization
    void Start()
    {
        Debug.LogError("time:" + DateTime.Today.AddDays(1).AddHours(12));
        isNotifi = Singleton<TjTools>.Instance.LoadES2(notiKey, false);
    }

    public void Init()
    {
        JudgeIsNotifi();

        if (isNotifi == true)
        {

            Notity();
        }
    }

    private void JudgeIsNotifi()
    {
        isNotifi24=Singleton<TjTools>.Instance.LoadES2(isNotifi24Key,true);
        isNotifi48 = Singleton<TjTools>.Instance.LoadES2(isNotifi48Key, true);
        isNotifi72 = Singleton<TjTools>.Instance.LoadES2(isNotifi72Key, true);
        isNotifi168 = Singleton<TjTools>.Instance.LoadES2(isNotifi168Key, true);


        // A flag that loads as false stays false. A true flag is checked only when its start time
        // exists, and it stays true otherwise.
        if (isNotifi24 == true && ES2.Exists(notification24))
        {
            System.DateTime beginTime = ES2.Load<System.DateTime>(notification24);
            if (Singleton<TjTools>.Instance.GetSeconds(beginTime, System.DateTime.Now) > 0)
            {
                isNotifi24= false;
            }
        }

        if (isNotifi48 == true && ES2.Exists(notification48))
        {
            System.DateTime beginTime = ES2.Load<System.DateTime>(notification48);
            if (Singleton<TjTools>.Instance.GetSeconds(beginTime, System.DateTime.Now) > 0)
            {
                isNotifi48 = false;
            }
        }

        if (isNotifi72 == true && ES2.Exists(notification72))
        {
            System.DateTime beginTime = ES2.Load<System.DateTime>(notification72);
            if (Singleton<TjTools>.Instance.GetSeconds(beginTime, System.DateTime.Now) > 0)
            {
                isNotifi72 = false;
            }
        }

        if (isNotifi168 == true && ES2.Exists(notification168))
        {
            System.DateTime beginTime = ES2.Load<System.DateTime>(notification168);
            if (Singleton<TjTools>.Instance.GetSeconds(beginTime, System.DateTime.Now) > 0)
            {
                isNotifi168= false;
            }
        }

        // All four flags are saved under their flag keys, changed or not, so the next refresh
        // loads the cleared values; a flag that loads as false skips its time check.
        ES2.Save(isNotifi24,isNotifi24Key);
        ES2.Save(isNotifi48,isNotifi48Key);
        ES2.Save(isNotifi72,isNotifi72Key);
        ES2.Save(isNotifi168,isNotifi168Key);
    }

	public void Notity()
	{
		isNotifi = true;

        ES2.Save(true, notiKey);
	}
	
   public static void NotificationMessage(string message,int hour,bool isRepeatDay)
    {
    }

	private void CleanNotification(){
	}
	
	private void SetNotification(){
    }
	
}
