/*
 * Drives two HUD canvases: a prop countdown shown only in the HighLevel game mode, and a five-step
 * revive countdown on canvas1. Start caches the step waits, sets the initial visibility, and
 * subscribes to updates of PropCtrl entities that have a current time and to additions of revive
 * entities; OnDestroy removes both handlers. Each timer update redraws the clock when the whole
 * minute or second changes. A timer at 30 frames or less stops the revive countdown and hides
 * canvas1 two seconds later. A revive entity starts the countdown, which ends by raising the
 * game-over event with the revive operation.
 */
using System.Collections;
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class PropUICtrl : MonoBehaviour
{
	public CanvasGroup canvasGroup;
	public CanvasGroup canvas1;
	public CanvasGroup timeCanvas;
	public Text text;
	public Text reviveText;
	public float waitTime = 0.8f;
	public float scale = 2;
	public Sprite[] sprite;
	public Image image;
	public Animator proCtlAni;
	private IGroup<GameEntity> propCtrlGroup;
	private IGroup<GameEntity> reviveGroup;
	private int Minute;
	private int Second;
	private int _minute;
	private int _second;
	private int id;
	private string min;
	private string sec;
	private WaitForSeconds waitFor1;
	private WaitForSeconds waitForScale;

	void Awake()
	{
	}
	void Start()
    {
		// Both waits are computed once here, so with waitTime 0.8 each step waits 0.8 s and then
		// 0.2 s of tweening, about one second in all. Later changes to waitTime alter only the
		// tween length, which tweening reads on each call.
		waitFor1 = new WaitForSeconds(waitTime);
		waitForScale = new WaitForSeconds(1-waitTime);
		initUI();
        
		propCtrlGroup = Contexts.sharedInstance.game.GetGroup(
        GameMatcher.AllOf(GameMatcher.PropCtrl,GameMatcher.PropCtrlCurrentTime));
        propCtrlGroup.OnEntityUpdated += updatePropCtrlTime;

        reviveGroup = Contexts.sharedInstance.game.GetGroup(
        GameMatcher.AllOf(GameMatcher.ReviveInProp,GameMatcher.ReviveStatusInProp));
        reviveGroup.OnEntityAdded += reviveInProp;
	}

	void Update()
	{

	}

	void OnDestroy()
	{
        propCtrlGroup.OnEntityUpdated -= updatePropCtrlTime;
        reviveGroup.OnEntityAdded -= reviveInProp;
	}
	

	void updatePropCtrlTime(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
	{
		if(!entity.hasPropCtrlCurrentTime)
		{
			return;
		}
		// StopCoroutine with a string stops only a coroutine started by name, which is how
		// reviveInProp starts the countdown.
		if(entity.propCtrlCurrentTime.cd <= 30)
		{
            StopCoroutine("waitReviveRotine");
            StartCoroutine("waitReset");
		}
		
		// cd is in frames. Minutes divide by 60*FPS; seconds divide the remainder by FPS.
		// Example at FPS 30: cd 2250 gives 1
		// minute and 750/30 = 25 seconds.
		Minute = entity.propCtrlCurrentTime.cd/(60*FPSCtrl.FPS);
		// Integer division truncates partial seconds, so 59 frames at FPS 30 show as 0 minutes and
		// 1 second.
		Second = entity.propCtrlCurrentTime.cd%(60*FPSCtrl.FPS)/FPSCtrl.FPS;
		// The text is rebuilt and resized only when the displayed minute or second actually
		// changes, not on every update.
		if(_minute != Minute || _second != Second)
		{
			_second = Second;
			_minute = Minute;
			updateUI(_minute,_second);
		}
	}

	void updateUI(int min,int sec)
	{
		if(min < 10)
		{
			this.min = "0" + min.ToString();
		}
		else
		{
			this.min = min.ToString();
		}

		if(sec < 10)
		{
			this.sec = "0" + sec.ToString();
		}
		else
		{
			this.sec = sec.ToString();
		}

		// Above five seconds the text shows MM:SS at a fixed size with the animator off. At 0:05
		// and below it shows the bare seconds, for example "05" parsed back to 5, with the
		// animator on.
		if(min > 0|| sec > 5)
		{
			text.text = this.min +":"+this.sec;
			text.GetComponent<RectTransform>().sizeDelta = new Vector2(208,53);
			proCtlAni.enabled = false;
		}
		else
		{
			text.text = int.Parse(this.sec).ToString();
			proCtlAni.enabled = true;
		}
	}

	IEnumerator waitReset()
    {
		yield return new WaitForSeconds(2);
        hide1();
    }

	void initUI()
	{
		if(GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
		{
			show();
		}
		else
		{
			hide();
		}
		hide1();
	}

	void show()
	{
		reviveText.text = MainMenuUICtrl.getContentTxt("120");
		canvasGroup.alpha = 1;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
	}
	
	void hide()
	{
		canvasGroup.alpha = 0;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
	}

	void show1()
	{
		canvas1.alpha = 1;
		canvas1.interactable = true;
		canvas1.blocksRaycasts = true;
	}
	
	void hide1()
	{
		canvas1.alpha = 0;
		canvas1.interactable = false;
		canvas1.blocksRaycasts = false;
	}

	void reviveInProp(IGroup<GameEntity> group, GameEntity entity,int index, IComponent component)
	{
        MyLog.DebugLog("1，2，3,4,5倒计时", MyLog.LogColor.blue);

        show1();
		StartCoroutine("waitReviveRotine");

		// The revive entity is destroyed as soon as the countdown starts, so it triggers the
		// countdown only once.
		entity.isDestroy= true;
	}

	IEnumerator waitReviveRotine()
	{
		yield return null;
		while(!FPSCtrl.isFPS)
		{
			yield return null;
		}

		// sprite needs at least five entries, indices 0 to 4. Sprite 0 is shown without a sound,
		// and steps 1 to 4 each play one tick.
		image.sprite = sprite[0];
		yield return waitFor1;
		tweening();
		yield return waitForScale;
		image.rectTransform.localScale = Vector3.one;
		image.sprite = sprite[1];

		timeCanvas.alpha = 1;
		MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second,GlobalPersistanceData.Instance.SFXVolume);
		yield return waitFor1;
		tweening();
		yield return waitForScale;
		image.rectTransform.localScale = Vector3.one;
		image.sprite = sprite[2];
		timeCanvas.alpha = 1;

		MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second,GlobalPersistanceData.Instance.SFXVolume);
		yield return waitFor1;
		tweening();
		yield return waitForScale;
		image.rectTransform.localScale = Vector3.one;
		image.sprite = sprite[3];
		timeCanvas.alpha = 1;

		MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second,GlobalPersistanceData.Instance.SFXVolume);
		yield return waitFor1;
		tweening();
		yield return waitForScale;
		image.rectTransform.localScale = Vector3.one;
		image.sprite = sprite[4];
		timeCanvas.alpha = 1;

		MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.second,GlobalPersistanceData.Instance.SFXVolume);
		yield return waitFor1;

		GameEvent.evtGameOver.Invoke(GameOverOperationType.revive);
		hide1();
	}

	void tweening()
	{
		image.rectTransform.DOScale(Vector3.one*scale,1-waitTime);
		timeCanvas.DOFade(0,1-waitTime);
	}
}
