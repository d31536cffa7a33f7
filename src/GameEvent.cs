/*
 * Holds the game's global event channels as static UnityEvent fields that any script can subscribe
 * to with AddListener and fire with Invoke. Each nested class fixes a parameter list as a
 * concrete, non-generic type. Because the fields are static, they live for the whole app rather
 * than one scene, so a MonoBehaviour listener must remove itself when destroyed, as GameCtrl does
 * in OnDestroy. Several channels share a type but are separate instances, so listeners on one
 * never receive the other's calls.
 */
using UnityEngine.Events;

public class GameEvent
{
	public static EventGameOver evtGameOver = new EventGameOver();
    public static EventGameOverUIState evtShowGameOverUIState = new EventGameOverUIState();
    /// <summary>
    /// Same type as evtShowGameOverUIState but a separate channel; GameCtrl feeds its bool straight
    /// into running.
    /// </summary>
    public static EventGameOverUIState evtNoHealth = new EventGameOverUIState();
	public static EventGameOverChart evtGameOverChart = new EventGameOverChart();
	public static EventGameHealthUI evtGameHealthUI = new EventGameHealthUI();
	public static EventGameRebuildTank evtGameRebuildTank = new EventGameRebuildTank();
	public static EventGameGuidance evtGameGuidance = new EventGameGuidance();
	public static EventTimming eventTimming = new EventTimming();
	public static EventUpSkillShow evtUpSkillShow = new EventUpSkillShow();
    public static EventRemoveAd eventRemoveAd = new EventRemoveAd();
    public static EventUpgrade eventUpgrade = new EventUpgrade();
    public static EventUpdateLevelRewardItemState eventUpdateLevelRewardItemState = new EventUpdateLevelRewardItemState();
    public static EventLocalMoneySuccess eventLocalMoneySuccess = new EventLocalMoneySuccess();
    public static EventUpdateBuffer eventUpdateBuffer = new EventUpdateBuffer();
    public static EventNoadOnPlaying eventNoadOnPlaying = new EventNoadOnPlaying();
    public static EventSubcribSuccess eventSubcrib = new EventSubcribSuccess();
    public static EventTankUpgrade eventTankUpgradeSuccess = new EventTankUpgrade();
    public static TaskUpdateEvent taskUpdateEvent = new TaskUpdateEvent();
    public static OnTaskUnGetEvent onTaskUnGetEvent = new OnTaskUnGetEvent();
    public static OnServerFinishEvent onServerFinishEvt=new OnServerFinishEvent();

    public class EventGameOver : UnityEvent<GameOverOperationType>
    {
    }

    public class EventGameOverUIState : UnityEvent<bool>
    {
    }

	public class EventGameOverChart : UnityEvent<bool>
	{
	}

    public class EventGameRebuildTank : UnityEvent<bool>
    {
    }

    public class EventGameHealthUI : UnityEvent<bool>
    {
    }

	public class EventGameGuidance : UnityEvent<GuidanceState>
	{
	}

	public class EventTimming : UnityEvent<TimingState>
	{
	}

	public class EventUpSkillShow : UnityEvent<bool>
	{
	}

    public class EventUpgrade : UnityEvent<int>
    {

    }

    public class EventRemoveAd : UnityEvent
    {
        
    }

    public class EventUpdateLevelRewardItemState : UnityEvent<int, ItemState>
    {
    }
    
    public class EventLocalMoneySuccess : UnityEvent
    {
    }

    public class EventUpdateBuffer : UnityEvent<BufferType>
    {
    }
    /// <summary>
    /// Carries a callback as its argument, so the listener decides when to call it.
    /// </summary>
    public class EventNoadOnPlaying : UnityEvent<System.Action>
    {
    }

    public class EventSubcribSuccess : UnityEvent<int>
    {
    }

    /// <summary>
    /// Passes an int together with an upgrade state.
    /// </summary>
    public class EventTankUpgrade : UnityEvent<int, TankUpgradeState>
    {
    }
    /// <summary>
    /// 参数1：任务ID  参数2：任务当前已完成次数
    /// </summary>
    public class TaskUpdateEvent :UnityEvent<int,int>
    {
    }

    public class OnTaskUnGetEvent:UnityEvent
    {
        
    }

    public class OnServerFinishEvent:UnityEvent
    {
        
    }
    
}
