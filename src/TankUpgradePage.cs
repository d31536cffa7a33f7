/*
 * Drives the tank upgrade popup: the player cycles through owned tanks, sees each tank's level,
 * stats and coin cost from its upgrade config, starts a timed upgrade, and can watch video ads to
 * shorten a running upgrade or collect coins behind a 120-second cooldown. Awake binds widgets and
 * handlers once; Active plays the open animation, registers the back action and subscribes to
 * upgrade events, which Hide undoes while stopping both countdowns. Refresh selects a tank and
 * calls ShowDescrib, the redraw used after every change. Levels and upgrade start times live in
 * the TankUpgradeManager singleton, reached through TankUpgradePageDate and keyed by tank id
 * divided by 1000.
 */
using DG.Tweening;
using JALLATIX.UI;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 坦克升级页面
/// </summary>
public class TankUpgradePage : TTUIPage
{
	private Button closeBt;             //关闭按钮   
	private Button turnLeftBt;          //向左切换坦克按钮
	private Button turnRightBt;         //向右切换坦克按钮
	private Button reduceTimeBt;        //减少升级时间按钮
	private Button freeGetBt;           //免费领取按钮  
	private Button upgradeBt;           //升级按钮

	private Image tankImg;              //坦克图标
	private Image timingImg;            //升级倒计时
	private Image timingAdImg;          //升级倒计时减时刻度
	private Image skillImg;             //技能图标

	private Text upgradeTimmingTxt;     //升级时间倒计时文本
	private Text describeTxt;           //坦克描述
	private Text adRewardCoinTxt;       //广告奖励的金币数量
	private Text adTimingTxt;           //奖励倒计时
	private Text levelTxt;              //坦克等级
	private Text reduceTimeBtText;      //减少的时间
	private Text updateBtText;          //升级需要金币	
	private Text upgradeTipText;        //升级提示
	private Text skillTipText;          //技能提示文本    

	private Transform gridBar;          //属性展示板
	/// <summary>
	/// Typed view of uiDate, assigned once in the constructor, so both names refer to the same
	/// object for the page's lifetime.
	/// </summary>
	private TankUpgradePageDate data;
	/// <summary>
	/// Shown on the reward label in Awake and granted by the ad callback in OnFreeGetBtClick;
	/// changing it after Awake would not update the label.
	/// </summary>
	private int adRewardCoinCount = 1000; //广告奖励数量

	public TankUpgradePage() : base(UIType.Normal, UIMode.DoNothing, UICollider.None)
	{
		uiPath = "坦克升级系统";
		uiDate = new TankUpgradePageDate();
		data = this.uiDate as TankUpgradePageDate;
	}

	/// <summary>
	/// Runs once per page instance; every child lookup here relies on the prefab's object names,
	/// and the handlers added below are not removed in Hide.
	/// </summary>
	public override void Awake(GameObject go)
	{
		base.Awake(go);

		closeBt = Find("closeBt").GetComponent<Button>();
		turnLeftBt = Find("leftBt").GetComponent<Button>();
		turnRightBt = Find("rightBt").GetComponent<Button>();
		reduceTimeBt = Find("reduceTime").GetComponent<Button>();
		freeGetBt = Find("getBt").GetComponent<Button>();
		upgradeBt = Find("upgradeBt").GetComponent<Button>();

		tankImg = Find("tankImg").GetComponent<Image>();
		timingImg = Find("timingImg").GetComponent<Image>();
		timingAdImg = Find("timingAdImg").GetComponent<Image>();
		skillImg = Find("skillIcon").GetComponent<Image>();

		describeTxt = Find("describ").GetComponent<Text>();
		upgradeTimmingTxt = Find("timmingTxt").GetComponent<Text>();
		adRewardCoinTxt = Find("adRewardCoinTxt").GetComponent<Text>();
		adTimingTxt = Find("adTimingTxt").GetComponent<Text>();
		levelTxt = Find("levelTxt").GetComponent<Text>();
		reduceTimeBtText = Find("reduceTimeBtText").GetComponent<Text>();
		updateBtText = Find("updateBtText").GetComponent<Text>();
		upgradeTipText = Find("successTip").GetComponent<Text>();
		skillTipText = Find("skillTipText").GetComponent<Text>();

		gridBar = Find("gridBar").transform;
		adRewardCoinTxt.text = string.Format("{0}", adRewardCoinCount);

		// Close sequence: the dimmed background fades over 0.5 s while the panel grows to 1.2 in
		// 0.25 s, shrinks to 0 in another 0.25 s, and only then closes the page, so the page
		// closes about 0.5 s after the tap.
		closeBt.onClick.AddListener(() =>
		{
			transform.GetComponent<Image>().DOFade(0, 0.5f);
			Tween tween = transform.GetChild(0).DOScale(1.2f, 0.25f);
			tween.OnComplete(() =>
			{
				transform.GetChild(0).DOScale(0f, 0.25f).OnComplete(() =>
				{
					ClosePage<TankUpgradePage>();
				});
			});
		});
		turnLeftBt.onClick.AddListener(OnTurnLeftClick);
		turnRightBt.onClick.AddListener(OnTurnRightClick);
		upgradeBt.onClick.AddListener(OnUpgradeBtClick);
		reduceTimeBt.onClick.AddListener(OnResumeBtClick);
		freeGetBt.onClick.AddListener(OnFreeGetBtClick);
	}

	public override void Active()
	{
		base.Active();

		// 弹出窗口需要重置颜色
		transform.GetComponent<Image>().color = new Color(0, 0, 0, 0.7f);
		// The close animation leaves the panel at scale 0 and the background faded out, so both
		// must be restored before the pop-in tween from 0.8 up to 1.2 and back to 1.
		transform.GetChild(0).localScale = Vector3.one * 0.8f;
		Tween tween = transform.GetChild(0).DOScale(1.2f, 0.2f);
		tween.OnComplete(() =>
		{
			transform.GetChild(0).DOScale(1f, 0.1f);
		});
		//flow analytics
		FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("o");
		// The back action repeats the close button's animation, so both exits look the same; the
		// CanvasGroup is the key the back stack is given for this page.
		AndroidBack.instance.PushBackStack(gameObject.GetComponent<CanvasGroup>(), () =>
		{
			transform.GetComponent<Image>().DOFade(0, 0.5f);
			Tween tween1 = transform.GetChild(0).DOScale(1.2f, 0.25f);
			tween1.OnComplete(() =>
			{
				transform.GetChild(0).DOScale(0f, 0.25f).OnComplete(() =>
				{
					ClosePage<TankUpgradePage>();
				});
			});
		});

		// Subscribed on every Active and removed in Hide; keep the two sets paired, or a reopened
		// page could receive each event more than once.
		GameEvent.eventTankUpgradeSuccess.AddListener(TankUpgradeSuccess);
		GameEvent.eventTankUpgradeSuccess.AddListener(Timming);
	}

	public override void Hide()
	{
		base.Hide();

		GameEvent.eventTankUpgradeSuccess.RemoveListener(TankUpgradeSuccess);
		GameEvent.eventTankUpgradeSuccess.RemoveListener(Timming);
		// Stops both countdowns, the ad cooldown and the upgrade timer, so neither keeps writing
		// to this page's widgets after it is hidden.
		MonoSingleton<MonoCtl>.Instance.StopTimming();
		MonoSingleton<MonoCtl>.Instance.TankUpgradePage_Stop_Timming();
	}

	public override void Refresh()
	{
		base.Refresh();

		// An optional tank id may be passed in; its string form is parsed and the matching list
		// position selected, e.g. id 3005 at position 2 sets seleteIndex to 2. With no match
		// seleteIndex keeps its previous value.
		if (_data != null)
		{
			int tankLevelTankId = int.Parse(_data.ToString());

			for (int i = 0; i < data.ownerTankIdLis.Count; i++)
			{
				if (data.ownerTankIdLis[i] == tankLevelTankId)
				{
					data.seleteIndex = i;
				}
			}
		}
		// The icon is reloaded here and on every left or right switch, using the full tank id
		// rather than the divided key.
		tankImg.sprite = SimpleLoader.LoadTankIcon(data.ownerTankIdLis[data.seleteIndex].ToString());
		ShowDescrib();
		CheckTimming();
	}

	//向左切换坦克
	private void OnTurnLeftClick()
	{
		// Selection wraps at both ends: with 4 tanks, pressing left at index 0 moves to index 3.
		int index = data.seleteIndex - 1;
		if (index >= 0)
		{
			data.seleteIndex--;
			tankImg.sprite = SimpleLoader.LoadTankIcon(data.ownerTankIdLis[data.seleteIndex].ToString());
			ShowDescrib();
		}
		else
		{
			data.seleteIndex = data.ownerTankIdLis.Count - 1;
			tankImg.sprite = SimpleLoader.LoadTankIcon(data.ownerTankIdLis[data.seleteIndex].ToString());
			ShowDescrib();
		}
	}

	//向右切换坦克
	private void OnTurnRightClick()
	{
		// Mirror of the left button: with 4 tanks, pressing right at index 3 wraps to index 0.
		int index = data.seleteIndex + 1;
		if (index < data.ownerTankIdLis.Count)
		{
			data.seleteIndex++;
			tankImg.sprite = SimpleLoader.LoadTankIcon(data.ownerTankIdLis[data.seleteIndex].ToString());
			ShowDescrib();
		}
		else
		{
			data.seleteIndex = 0;
			tankImg.sprite = SimpleLoader.LoadTankIcon(data.ownerTankIdLis[data.seleteIndex].ToString());
			ShowDescrib();
		}
	}

	/// <summary>
	/// 坦克升级成功
	/// </summary>
	private void TankUpgradeSuccess(int tankId, TankUpgradeState tankUpgradeState)
	{
		// Reacts only to an unlock event for the tank currently shown and only while the page is
		// visible; the redraw drops the finished timer, and the shorten-time button is hidden
		// because there is no upgrade left to shorten.
		if (tankUpgradeState == TankUpgradeState.NotLock && tankId == data.seleteTankId / 1000 && gameObject.activeInHierarchy)
		{
			ShowDescrib();
			reduceTimeBt.gameObject.SetActive(false);
		}
	}

	//显示属性信息
	private void ShowDescrib()
	{
		// A tank with no recorded level starts at 0, so the lookups below always find a key, e.g.
		// tank id 3005 gets key 3 with level 0.
		if (!data.dicTankLevel.ContainsKey(data.seleteTankId / 1000))
		{
			data.dicTankLevel.Add(data.seleteTankId / 1000, 0);
		}

		data.seleteTankLevel = data.dicTankLevel[data.seleteTankId / 1000];

		TankUpgradeConfig[] tankUpgradeConfigs = MyInfoData.getTankUpgradeConfig(data.seleteTankId);

		// The config array is indexed by level, and its last entry serves as the maximum that
		// every stat bar is scaled against.
		data.tankUpgradeConfig = tankUpgradeConfigs[data.seleteTankLevel];
		data.tankUpgradeMaxConfig = tankUpgradeConfigs[tankUpgradeConfigs.Length - 1];
		// The config's level field is zero-based, so level "0" is displayed as Lv.1.
		levelTxt.text = string.Format("Lv.{0}", int.Parse(data.tankUpgradeConfig.level) + 1);


		// Minutes the ad removes, truncated, with 1 as the floor: reducePercent 0.1 and
		// consumeTime 300 give 30 s, 0.5 min, truncated to 0, so 1 is shown; consumeTime 1200
		// gives 120 s, shown as 2.
		int reduceMin = (int)(float.Parse(data.tankUpgradeConfig.reducePercent) * float.Parse(data.tankUpgradeConfig.consumeTime) / 60f) == 0 ? 1 : (int)(float.Parse(data.tankUpgradeConfig.reducePercent) * float.Parse(data.tankUpgradeConfig.consumeTime) / 60f);

		reduceTimeBtText.text = "-" + string.Format(MainMenuUICtrl.getContentTxt("241"), reduceMin);
		updateBtText.text = data.tankUpgradeConfig.consumeCoin;

		skillTipText.text = string.Format(MainMenuUICtrl.getContentTxt("172"), "?");
		skillImg.sprite = Resources.Load<Sprite>("UI/skill/skill" + data.seleteTankId / 1000);

		Transform gridTra;
		Text propertyTxt;       //属性文本
		Text percentTxt;        //百分比文本
		Image gridImg;          //属性格子

		// Only the first seven rows are filled; each shows the current value against the max-level
		// value, e.g. attack 50 with max 200 gives a fill of 0.25. Extra rows keep their old
		// contents.
		for (int i = 0; i < gridBar.childCount; i++)
		{
			gridTra = gridBar.GetChild(i).transform;

			propertyTxt = Find(gridTra.gameObject, "propertyTxt").GetComponent<Text>();
			percentTxt = Find(gridTra.gameObject, "percentTxt").GetComponent<Text>();
			gridImg = Find(gridTra.gameObject, "gridImg").GetComponent<Image>();

			switch (i)
			{
				case 0:
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("216"), data.tankUpgradeConfig.attack,
						float.Parse(data.tankUpgradeConfig.attack) / float.Parse(data.tankUpgradeMaxConfig.attack));
					break;
				case 1:
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("215"), data.tankUpgradeConfig.hp,
						float.Parse(data.tankUpgradeConfig.hp) / float.Parse(data.tankUpgradeMaxConfig.hp));
					break;
				case 2:
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("218"), data.tankUpgradeConfig.attackSpeed,
						float.Parse(data.tankUpgradeConfig.attackSpeed) / float.Parse(data.tankUpgradeMaxConfig.attackSpeed));
					break;
				case 3:
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("221"), data.tankUpgradeConfig.crit,
						float.Parse(data.tankUpgradeConfig.crit) / float.Parse(data.tankUpgradeMaxConfig.crit));
					break;
				case 4:
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("219"), data.tankUpgradeConfig.shootRange,
						float.Parse(data.tankUpgradeConfig.shootRange) / float.Parse(data.tankUpgradeMaxConfig.shootRange));
					break;
				case 5:
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("217"), data.tankUpgradeConfig.moveSpeed,
						float.Parse(data.tankUpgradeConfig.moveSpeed) / float.Parse(data.tankUpgradeMaxConfig.moveSpeed));
					break;
				case 6:
					// The last row is the only one written with a leading plus sign instead of a
					// percent suffix.
					ShowProperty(propertyTxt, percentTxt, gridImg, MainMenuUICtrl.getContentTxt("251"), data.tankUpgradeConfig.offLineReward,
						float.Parse(data.tankUpgradeConfig.offLineReward) / float.Parse(data.tankUpgradeMaxConfig.offLineReward), false);
					break;
			}
		}

		// With no upgrade start time recorded for this tank, the timer text is cleared and both
		// bars are shown full.
		if (!data.dicTankUpgradeInfo.ContainsKey(data.seleteTankId / 1000))
		{
			upgradeTimmingTxt.text = string.Empty;
			timingImg.fillAmount = 1;
			timingAdImg.fillAmount = 1;
		}

		// Tank ids between 5000 and 6000 get a larger 225 by 225 fit; all others use 200 by 200.
		if (data.seleteTankId > 5000 && data.seleteTankId < 6000)
		{
			Singleton<TjTools>.Instance.SetTextureFit(tankImg, new Vector2(225, 225));
		}
		else
		{
			Singleton<TjTools>.Instance.SetTextureFit(tankImg, new Vector2(200, 200));
		}

		// The upgrade timer and shorten-time button are reset on every redraw; Timming starts and
		// shows them again when an Upgrading event for this tank arrives.
		MonoSingleton<MonoCtl>.Instance.TankUpgradePage_Stop_Timming();
		reduceTimeBt.gameObject.SetActive(false);
		Singleton<TankUpgradeManager>.Instance.RefleshTankUpgrade();

		PlayUpgradeAni();

		// Upgrading is allowed only when the coin balance covers the cost and no upgrade is
		// already running for this tank.
		if (GlobalPersistanceData.Instance.MyCoin.Value < int.Parse(data.tankUpgradeConfig.consumeCoin) || data.dicTankUpgradeInfo.ContainsKey(data.seleteTankId / 1000))
		{
			upgradeBt.interactable = false;
		}
		else
		{
			upgradeBt.interactable = true;
		}

		// Level 9 is treated as the cap, matching the check in OnUpgradeBtClick, so the button is
		// hidden rather than just disabled.
		if (data.dicTankLevel[data.seleteTankId / 1000] >= 9)
		{
			upgradeBt.gameObject.SetActive(false);
		}
		else
		{
			upgradeBt.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// 显示属性
	/// </summary>
	/// <param name="propertyTxt">Property text.</param>
	/// <param name="percentTxt">Percent text.</param>
	/// <param name="gridImg">Grid image.</param>
	/// <param name="property">Property.</param>
	/// <param name="percent">Percent.</param>
	/// <param name="fillAmount">Fill amount.</param>
	private void ShowProperty(Text propertyTxt, Text percentTxt, Image gridImg, string property, string percent, float fillAmount, bool isPercent = true)
	{
		propertyTxt.text = property;
		if (isPercent)
		{
			// Stat values are shown as given in the config text, so "25" is written as "25%" here
			// and "+25" in the other branch.
			percentTxt.text = string.Format("{0}%", percent);
		}
		else
		{
			percentTxt.text = string.Format("+{0}", percent);
		}
		gridImg.fillAmount = fillAmount;
	}

	/// <summary>
	/// 计时
	/// </summary>
	private void Timming(int tankId, TankUpgradeState tankUpgradeState)
	{
		// Ignores every event except Upgrading for the tank on screen, so an upgrade running on
		// another tank does not drive this page's timer.
		if (tankUpgradeState != TankUpgradeState.Upgrading || tankId != data.seleteTankId / 1000)
		{
			return;
		}


		// Remaining seconds are the config duration minus time elapsed since the stored start,
		// e.g. 600 s with a start 100 s ago leaves 500.
		int time = int.Parse(data.tankUpgradeConfig.consumeTime) - (int)Singleton<TjTools>.Instance.GetSeconds(data.dicTankUpgradeInfo[data.seleteTankId / 1000], System.DateTime.Now);

		// Passes the tank key, both fill images, the text, the remaining and total seconds, and
		// the seconds one ad removes, e.g. 0.1 times 600 gives 60.
		MonoSingleton<MonoCtl>.Instance.TankUpgradePage_StartTimming(data.seleteTankId / 1000, timingImg, timingAdImg,
			upgradeTimmingTxt, time, int.Parse(data.tankUpgradeConfig.consumeTime), (int)(float.Parse(data.tankUpgradeConfig.reducePercent) * float.Parse(data.tankUpgradeConfig.consumeTime)));

		reduceTimeBt.gameObject.SetActive(true);
	}

	/// <summary>
	/// 升级回调
	/// </summary>
	private void OnUpgradeBtClick()
	{
		// Coins are charged first; if the charge fails nothing else runs.
		if (!GlobalPersistanceData.CostCoin(int.Parse(data.tankUpgradeConfig.consumeCoin)))
		{
			return;
		}

		int tankId = data.seleteTankId / 1000;

		if (data.dicTankLevel.ContainsKey(tankId))
		{
			if (data.dicTankLevel[tankId] >= 9)
			{
				Debug.LogError("已经升级到顶了");
				return;
			}

			// The start time is added or overwritten with now, and ShowDescrib then sees the entry
			// and disables the upgrade button until the upgrade ends.
			if (!data.dicTankUpgradeInfo.ContainsKey(tankId))
			{
				data.dicTankUpgradeInfo.Add(tankId, DateTime.Now);
			}

			else
			{
				data.dicTankUpgradeInfo[tankId] = DateTime.Now;
			}
		}
		Singleton<TankUpgradeManager>.Instance.RefleshTankUpgrade();
		Singleton<GameAnalysticCtrl>.Instance.GA_TankUpgrade(tankId.ToString(), data.dicTankLevel[tankId].ToString());
		ShowDescrib();

		// Only keys 1 to 6 send a per-tank flow event; other keys send none.
		switch (tankId)
		{
			case 1:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("oa");
				break;
			case 2:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ob");
				break;
			case 3:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("oc");
				break;
			case 4:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("od");
				break;
			case 5:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("oe");
				break;
			case 6:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("of");
				break;
		}

		Singleton<TaskMgr>.Instance.SetupgradeTimes(1);

		// The level passed is the stored level at this point, mapped to an event in
		// Ga_Upgrade_Level.
		Ga_Upgrade_Level(data.dicTankLevel[tankId]);
	}

	private void Ga_Upgrade_Level(int level)
	{

		// Levels 0 through 8 each send one flow event; any other level sends nothing.
		switch (level)
		{
			case 0:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pa");
				break;
			case 1:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pb");
				break;
			case 2:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pc");
				break;
			case 3:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pd");
				break;
			case 4:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pe");
				break;
			case 5:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pf");
				break;
			case 6:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pg");
				break;
			case 7:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("ph");
				break;
			case 8:
				FlowAnalytics.Instance.GA_EVENT_GAME_FLOW("pi");
				break;
		}
	}
	/// <summary>
	/// 减少时间
	/// </summary>
	private void OnResumeBtClick()
	{
		// Ad slot 11 is used for shortening; when it is not playable the click does nothing.
		if (IAP_Ad.GetIsVideoADPlayable(11))
		{
			Singleton<GameAnalysticCtrl>.Instance.videoId = 11;
			// When the shared playable flag is false, a network shadow flag is set before ShowAD
			// is called.
			if (!IAP_Ad.IsVideoADPlayable.Value)
			{
				NetWork.isShowShadow = true;
			}
			IAP_Ad.ShowAD(new IAP_Ad.AdCallBackCommon(() =>
			{
				if (data.dicTankUpgradeInfo.ContainsKey(data.seleteTankId / 1000))
				{
					// Shortening works by moving the stored start time earlier by reducePercent
					// times consumeTime seconds, e.g. 0.1 times 600 moves it back 60 s, so the
					// elapsed time grows and the remaining time shrinks.
					data.dicTankUpgradeInfo[data.seleteTankId / 1000] = data.dicTankUpgradeInfo[data.seleteTankId / 1000].AddSeconds(-(float.Parse(data.tankUpgradeConfig.reducePercent) * float.Parse(data.tankUpgradeConfig.consumeTime)));
				}
				Singleton<TankUpgradeManager>.Instance.RefleshTankUpgrade();
			}));
		}
	}

	//免费领取奖励
	private void OnFreeGetBtClick()
	{
		// Ad slot 10 grants the coin reward; the button is disabled during the cooldown by
		// CheckTimming.
		if (IAP_Ad.GetIsVideoADPlayable(10))
		{
			Singleton<GameAnalysticCtrl>.Instance.videoId = 10;
			if (!IAP_Ad.IsVideoADPlayable.Value)
			{
				NetWork.isShowShadow = true;
			}
			IAP_Ad.ShowAD(new IAP_Ad.AdCallbackDoubleCoin(0, () =>
			{
				// The reward of adRewardCoinCount coins is shown through RewardManager, which
				// calls OnGetFreeRewardBtClickSuccess when it finishes.
				MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.WatchAd, RewardGood.coin, adRewardCoinCount, OnGetFreeRewardBtClickSuccess);

			}));
		}
	}

	//领取奖励成功
	private void OnGetFreeRewardBtClickSuccess()
	{
		data.lastWatchTime = DateTime.Now;
		// The watch time is saved with ES2 so the cooldown check in CheckTimming still applies
		// after the page is rebuilt.
		ES2.Save<DateTime>(data.lastWatchTime, data.lastWatchTime_Key);
		CheckTimming();
		// The redraw runs 0.5 s later, re-checking the upgrade button against the coin balance at
		// that time.
		MonoSingleton<MonoCtl>.Instance.InvokeEvent(new Action(ShowDescrib), 0.5f);
	}

	/// <summary>
	/// 检查视频广告奖励是否在计时
	/// </summary>
	private void CheckTimming()
	{
		// Without a saved watch time the cooldown is off and the reward button is enabled.
		if (ES2.Exists(data.lastWatchTime_Key))
		{
			data.lastWatchTime = ES2.Load<DateTime>(data.lastWatchTime_Key);
			Debug.Log("CheckTimming:" + Singleton<TjTools>.Instance.GetSeconds(data.lastWatchTime, DateTime.Now));
			// The cooldown is active while fewer than adTimming seconds have passed since the last
			// watch.
			if (Singleton<TjTools>.Instance.GetSeconds(data.lastWatchTime, DateTime.Now) < data.adTimming)
			{
				data.isTimming = true;
			}
			else
			{
				data.isTimming = false;
			}
		}
		else
		{
			data.isTimming = false;
		}

		if (data.isTimming)
		{
			adTimingTxt.gameObject.SetActive(true);

			// Counts down the rest of the cooldown, e.g. a watch 30 s ago leaves 90 s; when the
			// countdown finishes it calls CheckTimming again, which then finds the cooldown over
			// and re-enables the button.
			MonoSingleton<MonoCtl>.Instance.StartTimming(data.adTimming - Singleton<TjTools>.Instance.GetSeconds(data.lastWatchTime, DateTime.Now),
				adTimingTxt, new WaitForSeconds(1), () =>
				{
					CheckTimming();
				});

			freeGetBt.interactable = false;
		}
		else
		{
			adTimingTxt.gameObject.SetActive(false);
			MonoSingleton<MonoCtl>.Instance.StopTimming();
			freeGetBt.interactable = true;
		}
	}

	/// <summary>
	/// 播放升级动画
	/// </summary>
	private void PlayUpgradeAni()
	{
		// Any particle clone left from an earlier animation is destroyed first, so switching tanks
		// does not stack effects.
		GameObject aniObj = Find("p_tank_upgrade_1(Clone)");

		if (aniObj != null)
		{
			GameObject.Destroy(aniObj);

		}
		// A tank in the pending animation list gets the success tip and particle once, 0.2 s after
		// the redraw.
		if (data.tankUpgradeAniLis.Contains(data.seleteTankId / 1000))
		{
			MonoSingleton<MonoCtl>.Instance.InvokeEvent(() =>
			{
				upgradeTipText.text = MainMenuUICtrl.getContentTxt("249");
				upgradeTipText.color = new Color(1f, 1f, 0, 1f);

				// The tip starts just above the tank image and rises to y 240 while fading out
				// over 2 s.
				upgradeTipText.transform.localPosition = new Vector3(5f, 85f);
				upgradeTipText.transform.DOLocalMoveY(240, 2f);
				upgradeTipText.DOFade(0f, 2f);

				MonoSingleton<ParticalManger>.Instance.PlayParticalNoPool(03, tankImg.transform, Vector3.up * (-60));

				// Removing the key here makes the animation play only once per entry added to the
				// list.
				data.tankUpgradeAniLis.Remove(data.seleteTankId / 1000);
			}, 0.2f);
		}

		//小红点的显示逻辑有点乱，调用此方法重置刷新红点
		Singleton<TankUpgradeManager>.Instance.SetIsShowPoint();

	}
}
