/*
 * Drives the battle HUD from Entitas groups, subscribing in Awake and removing the same handlers
 * in OnDestroy. A battle-time flag slides the countdown panel in. The frame-based hold-on time
 * fills the mm:ss text and, at 00:00, lets the panel slide back. Battle-value updates resize and
 * place the two safe-area markers. Tank updates show a sliding kill message, refresh the survivor
 * count and may open the game-over screen when the local tank is the last one alive. The canvas is
 * shown only in the MidLevel game mode.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Entitas;
using PathologicalGames;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class BattleUICtrl : MonoBehaviour {
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
    /// </summary>
    public static BattleUICtrl instance;
    public CanvasGroup canvasGroup;
    public RectTransform timeTrans;
    public RectTransform killmsgTrans;
    public RectTransform rightBgPositionTrans;
    public RectTransform rightMineTrans;
    public Text timeMsgT;
    public Text timeT;
    public Text killMsgT;
    public GameObject mineGo;
    public GameObject otherGo;
    public RectTransform safeAreaTrans;
    public RectTransform nextSafeAreaTrans;
    public Text remainderName;
    public Text remainderContent;
    /// <summary>
    /// 右侧消失时间
    /// </summary>
    public float leftMoveTime = 2;

    /// <summary>
    /// 击杀消息停留时间
    /// </summary>
    public float leftStayTime = 3;
    private IGroup<GameEntity> battleGroup;
    private IGroup<GameEntity> playerGroup;
    private IGroup<GameEntity> battleCtrlGroup;
    private IGroup<GameEntity> battleHoldOnTime;
    /// <summary>
    /// Keyed by tank ID. It holds the instantiated position item for the local player's tank and
    /// null for every other tank, so its keys also record which tanks have already been counted.
    /// </summary>
    private Dictionary<int, BattlePositionItemUICtrl> tankPositonDic;
    /// <summary>
    /// Number of distinct living tanks counted by addtanks since the last resetProp.
    /// </summary>
    private int remainder = 0;
    /// <summary>
    /// Set true when the countdown reaches 00:00 and false when a new battle-time call starts;
    /// waitReset polls it to know when to slide the time panel back.
    /// </summary>
    private bool rightToLeft;
    private int Minute;
    private int Second;
    /// <summary>
    /// Last minute and second written to the UI, compared with Minute and Second so the text is
    /// rebuilt only when the displayed value changes.
    /// </summary>
    private int _minute;
    private int _second;
    private string min;
    private string sec;
    private string killName;
    private string dieName;
    private string killString;
    private int index;

    void Awake() {
        instance = this;
        // Reset runs first so both safe-area markers start hidden until the first handled
        // battle-value update activates them.
        Reset();
        tankPositonDic = new Dictionary<int, BattlePositionItemUICtrl>();
        initUI();
        battleGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Battle, GameMatcher.BattleCallTime));
        battleGroup.OnEntityUpdated += BattleTimeUpdate;

        battleHoldOnTime = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Battle, GameMatcher.BattleComfigure));
        //判断是否显示倒计时
        battleHoldOnTime.OnEntityUpdated += battleHoldOnTimeUpdate;


        //玩家信息变化
        playerGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.ID, GameMatcher.NoHealth));
        playerGroup.OnEntityAdded += addtanks;
        playerGroup.OnEntityUpdated += tankDie;

        battleCtrlGroup = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Battle, GameMatcher.BattleValue));
        battleCtrlGroup.OnEntityUpdated += battleSafeAreaUpdate;
        GameEvent.evtGameRebuildTank.AddListener(resetProp);
    }


    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    void OnDestroy() {
        battleHoldOnTime.OnEntityUpdated -= battleHoldOnTimeUpdate;
        battleGroup.OnEntityUpdated -= BattleTimeUpdate;
        //玩家信息变化
        playerGroup.OnEntityUpdated -= tankDie;
        playerGroup.OnEntityAdded -= addtanks;
        battleCtrlGroup.OnEntityUpdated -= battleSafeAreaUpdate;
        GameEvent.evtGameRebuildTank.RemoveListener(resetProp);
        instance = null;
    }

    private void show() {
        canvasGroup.alpha = 1;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        remainderName.text = MainMenuUICtrl.getContentTxt("113");
    }

    private void hide() {
        canvasGroup.alpha = 0;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    private void initUI() {
        // Outside MidLevel the canvas stays fully transparent and ignores input and raycasts, but
        // the group handlers still run and update its texts.
        if (GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel) {
            show();
        } else {
            hide();
        }
    }

    #region 原点移动

    /// <summary>
    /// 倒计时时间右移
    /// </summary>
    [ContextMenu("move")]
    private void move() {
    }
    [ContextMenu("reset")]
    private void resetPosition() {
    }
    private void rightTimeMove() {
        // Slides the time panel to x 0; when that tween ends, waitReset keeps it there until the
        // countdown reaches zero.
        timeTrans.DOLocalMoveX(0, leftMoveTime).OnComplete(startWaitResetRotine); //原点移动
    }
    private void startWaitResetRotine() {
        StartCoroutine("waitReset");
    }
    IEnumerator waitReset() {
        // Polls once per frame instead of using a fixed delay, because the panel must stay in
        // place for as long as the countdown lasts.
        while (!rightToLeft) {
            yield return null;
        }
        resetRightTimePosition();
    }
    private void resetRightTimePosition() {
        timeTrans.DOLocalMoveX(-560, leftMoveTime);
    }

    private void killMsgMove(string content = "") {
        killMsgT.text = content;
        // Kill messages slide to x 0, stay for leftStayTime seconds, then slide back to -560; with
        // the defaults of 2 and 3 that is 7 seconds from start to fully hidden.
        killmsgTrans.DOLocalMoveX(0, leftMoveTime).OnComplete(waitResetKill); //原点移动
    }

    private void waitResetKill() {
        StartCoroutine("waitResetKillRotine");
    }

    IEnumerator waitResetKillRotine() {
        yield return new WaitForSeconds(leftStayTime);
        resetKillMsgMove();
    }

    private void resetKillMsgMove() {
        killmsgTrans.DOLocalMoveX(-560, leftMoveTime);
    }
    #endregion

    private void BattleTimeUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent,
        IComponent newComponent) {
        // Only a true flag starts the sequence. Clearing rightToLeft first makes a restarted
        // countdown wait for its own 00:00 before the panel leaves.
        if (entity.battleCallTime.value == true) {
            timeMsgT.text = MainMenuUICtrl.getContentTxt("114");
            rightToLeft = false;
            rightTimeMove();
        }
    }

    private void battleHoldOnTimeUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent,
        IComponent newComponent) {
        // holdOnTime is counted in frames; minutes divide by 60 * FPS and seconds by FPS, so at
        // FPS 30 a holdOnTime of 2745 shows 01:31.
        Minute = (int)entity.battleComfigure.holdOnTime / (60 * FPSCtrl.FPS);
        Second = (int)entity.battleComfigure.holdOnTime % (60 * FPSCtrl.FPS) / FPSCtrl.FPS;
        // Updates that leave the displayed minute and second unchanged are ignored, so the text is
        // rewritten at most once per displayed second.
        if (_minute != Minute || _second != Second) {
            _second = Second;
            _minute = Minute;
            // Because _minute and _second start at 0, a first update that is already 00:00 is not
            // a change and does not set the flag.
            if (_second == 0 && _minute == 0 && !rightToLeft) {
                rightToLeft = true;
            }
            updateUI(_minute, _second);
        }
    }

    private void updateUI(int min, int sec) {
        //显示数字
        if (min < 10) {
            this.min = "0" + min;
        } else {
            this.min = "" + min;
        }
        if (sec < 10) {
            this.sec = "0" + sec;
        } else {
            this.sec = "" + sec;
        }
        timeT.text = this.min + ":" + this.sec;
    }

    private void tankDie(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent) {
        // Every component replacement on a tank in playerGroup runs this handler as a kill report.
        // The phrase is fetched again each time because killString is overwritten with the full
        // message below.
        killString = MainMenuUICtrl.getContentTxt("115");
        if (entity.iD.ID == MyInfoData.ID) {
            // Records who hurt the local player so the game-over screen can show that name.
            GameOverUIController.hurtMenName = entity.hurtByWho.name;
        }
        // Names longer than three characters are cut to three plus an ellipsis, so "Tiger" becomes
        // "Tig..." while "Ace" stays as it is.
        if (entity.name.name.Length > 3) {
            dieName = ("" + entity.name.name.Substring(0, 3)) + "...";
        } else {
            dieName = entity.name.name;
        }
        if (entity.hurtByWho.name.Length > 3) {
            killName = ("" + entity.hurtByWho.name.Substring(0, 3)) + "...";
        } else {
            killName = entity.hurtByWho.name;
        }
        // Message order is victim, phrase, killer.
        killString = dieName + " " + killString + " " + killName;
        killMsgMove(killString);
        var count = 0;
        var tanks = group.GetEntities();
        // group is playerGroup here, so this counts tanks whose noHealth flag is false and
        // overwrites the count that addtanks built up.
        foreach (GameEntity tank in tanks) {
            if (!tank.noHealth.noHealth) {
                count++;
            }
        }
        setRemainderText(remainderContent, count.ToString());
        var plys = playerGroup.GetEntities();
        foreach (GameEntity tank in plys) {
            if (tank.iD.ID == MyInfoData.ID) {
                // The game-over screen with rank 1 opens only outside guidance mode and when
                // getMyIndex returns 1, that is, when exactly one tank is alive and the local tank
                // is not found among the dead.
                if (!GlobalPersistanceData.isGuidance && getMyIndex() == 1) {
                    GameCanvasGroupCtrl.instance.Hide();
                    MyLog.DebugLog(EazyToRead.gameoverShow, MyLog.LogColor.blue);
                    GameOverUIController.ShowGameOverUI(tank.score.score, tank.level.Level, 0, getCoin(tank.score.score, tank.level.Level), tank.name.name, 1);
                }
            }
        }
    }

    private int getCoin(int killCount, int level) {
        // The coin from the kill-count bonus entry times the kill count, plus level times the
        // level bonus value. With coin "5", 3 kills, level 2 and value "10" this gives 5*3 + 2*10
        // = 35. int.Parse throws if either config string is not an integer.
        return int.Parse(MyInfoData.getGameOverKillBonusConfigure(killCount).coin) * killCount + level * int.Parse(MyInfoData.getGameOverLevelBonusConfigure().a);
    }

    private int getMyIndex() {
        // Returns the number of living tanks, except that a lone survivor other than the local
        // tank turns 1 into 2. With 3 alive it returns 3, with only an enemy alive it returns 2,
        // and with only the local tank alive it returns 1.
        index = 0;
        var tanks = playerGroup.GetEntities();
        foreach (GameEntity tank in tanks) {
            if (!tank.noHealth.noHealth) {
                index++;
            }
        }

        if (index == 1) {
            tanks = playerGroup.GetEntities();
            foreach (GameEntity tank in tanks) {
                if (tank.iD.ID == MyInfoData.ID) {
                    if (tank.noHealth.noHealth) {
                        index = 2;
                    }
                }
            }
        }
        return index;
    }

    private void addtanks(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component) {
        // Needs an ID, a living tank and an unseen ID, so a tank re-entering the group is counted
        // once until resetProp clears the dictionary.
        if (entity.hasID && !entity.noHealth.noHealth && !tankPositonDic.ContainsKey(entity.iD.ID)) {
            remainder++;
            setRemainderText(remainderContent, remainder.ToString());
            BattlePositionItemUICtrl uictrl = null;
            // Only the local player's tank gets an item instantiated under rightMineTrans; other
            // tanks are stored with a null value.
            if (entity.iD.ID == MyInfoData.ID) {
                GameObject go = Instantiate(mineGo);
                go.transform.parent = rightMineTrans;
                uictrl = go.GetComponent<BattlePositionItemUICtrl>();
                uictrl.init(entity.iD.ID, rightBgPositionTrans);
            }
            tankPositonDic[entity.iD.ID] = uictrl;
        }
    }

    private void battleSafeAreaUpdate(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent,
        IComponent newComponent) {
        // Only updates reporting component index 26 are handled; other replacements on the same
        // entity are ignored.
        if (index == 26) {
            if (!nextSafeAreaTrans.gameObject.activeSelf) {
                nextSafeAreaTrans.gameObject.SetActive(true);
            }
            if (!safeAreaTrans.gameObject.activeSelf) {
                safeAreaTrans.gameObject.SetActive(true);
            }
            // Both markers use the same mapping: a length of 200 becomes 247.52475 units, and a
            // coordinate from 0 to 565.60004 maps linearly onto -175 to 175, so a point x of 282.8
            // lands at 0. World z drives the UI y.
            float length = entity.battleValue.willLength / 200.0f * 247.52475f;
            nextSafeAreaTrans.sizeDelta = Vector2.one * length;
            float pox = entity.battleValue.willPoint.x / 565.60004f * 350 - 175;
            float poy = entity.battleValue.willPoint.z / 565.60004f * 350 - 175;
            nextSafeAreaTrans.localPosition = new Vector2(pox, poy);

            length = entity.battleValue.length / 200.0f * 247.52475f;
            safeAreaTrans.sizeDelta = Vector2.one * length;
            pox = entity.battleValue.point.x / 565.60004f * 350 - 175;
            poy = entity.battleValue.point.z / 565.60004f * 350 - 175;
            safeAreaTrans.localPosition = new Vector2(pox, poy);
        }
    }

    /// <summary>
    /// Hides both safe-area markers; battleSafeAreaUpdate activates them again on its next handled
    /// update.
    /// </summary>
    public void Reset() {
        if (nextSafeAreaTrans.gameObject.activeSelf) {
            nextSafeAreaTrans.gameObject.SetActive(false);
        }
        if (safeAreaTrans.gameObject.activeSelf) {
            safeAreaTrans.gameObject.SetActive(false);
        }
    }

    private void setRemainderText(Text text,string content) {
        text.text = content;
    }

    void resetProp(bool istrue)
    {
        // Only a false argument clears state. It destroys the instantiated position items, empties
        // the dictionary and zeroes remainder, so addtanks counts rebuilt tanks again from the
        // start.
        if (!istrue)
        {
            foreach (var kv in tankPositonDic)
            {
                if (kv.Value != null)
                {
                    Destroy(kv.Value.gameObject);
                }
            }
            tankPositonDic.Clear();
            remainder = 0;
        }
    }
}
