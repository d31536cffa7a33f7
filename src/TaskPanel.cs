/*
 * Shows a task panel with a row for each sub-task and one overall progress bar. Show resets what
 * is visible and then calls Reflesh. Reflesh pairs each child of itemBar, by position, with an
 * entry in TaskMgr's task list. It fills that row's progress bar, text, tier markers and claim
 * button from the task's counter and its 'type|amount' reward strings. Claimed tiers are kept in
 * getRewardState, keyed by task id, with "-1" for the overall task; Start loads or builds it and
 * OnDestroy saves it. Claims update the state and call Reflesh again, which tweens the overall bar
 * and pays newly reached overall tiers when the tween ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Reflesh finds children by fixed names such as Slider, progressTxt, rewardBt and level1 to
/// level5. Renaming those objects in the hierarchy makes the Find or GetComponent calls fail.
/// </summary>
public class TaskPanel : MonoBehaviour
{
    //子任务容器
   public Transform itemBar;

    //总任务进度
    public Transform totalTask;
    //主面板背景
    public CanvasGroup cg;
    /// <summary>
    /// Looping scale pulse on the overall reward button's parent, started when tier 5 is armed. It
    /// is kept here so the next Reflesh can kill it before rebuilding.
    /// </summary>
    private Tween totalTaskTween;
    /// <summary>
    /// Scrolled list content; Show puts its anchored position back to zero each time the panel
    /// opens.
    /// </summary>
    public RectTransform content;
    public ScrollRect scrollRect;
    /// <summary>
    /// Tab toggle image; Show and Hide swap it between two sprite resources.
    /// </summary>
    public Image toggleImg;

    /// <summary>
    /// Fly-to target for coin clones in ShowAni; the clone grows toward this sizeDelta divided by
    /// 0.67, and gemPos does the same for gems.
    /// </summary>
    public RectTransform coinPos;
    public RectTransform gemPos;
    /// <summary>
    /// Overall-task reward button. Reflesh makes it non-interactable, and only ShowTotalTaskAni at
    /// tier 5 enables it again.
    /// </summary>
    public Button totalTaskRewardBt;
    //判断第二天是否已经打开过此界面,false为没有打开过
    static bool init;
    /// <summary>
    /// Tiers claimed per task, keyed by task id as a string. Sub-tasks hold 0 to 3, and the overall
    /// task holds 0 to 5 under "-1". Reflesh reads several keys with the indexer, so they must
    /// exist before the first Reflesh.
    /// </summary>
    private Dictionary<string, int> getRewardState;
    /// <summary>
    /// ES2 key under which getRewardState is saved and loaded.
    /// </summary>
    string getRewardStateKey = "getRewardStateTaskPanel";
    void Start()
    {
        // A fresh state is built when it is the second day and this run has not yet initialized,
        // or when nothing has been saved under the key.
        if ((Singleton<GameAnalysticCtrl>.Instance.isSecondDay && !init) || !ES2.Exists(getRewardStateKey))
        {
            getRewardState = new Dictionary<string, int>();
            // Starting at -1 adds the overall-task key first. For example, a config length of 8
            // gives keys "-1" and "0" to "7", all set to 0.
            for (int i = -1; i < MyInfoData.getTaskConfig().Length; i++)
            {
                getRewardState.Add(i.ToString(), 0);
            }
        }
        else
        {
            getRewardState = ES2.LoadDictionary<string, int>(getRewardStateKey);
        }
        // Set after either branch, so later Start calls in the same run skip the second-day reset.
        init = true;
    }
    public void Show()
    {
        toggleImg.sprite = Resources.Load<Sprite>("UI/shopping/当前选项");
        cg.alpha = 1f;
        cg.interactable = true;
        cg.blocksRaycasts = true;
        // Disabling the ScrollRect while the content moves stops any leftover scroll velocity from
        // carrying it away from the zeroed position.
        scrollRect.enabled = false;
        content.anchoredPosition = Vector2.zero;
        scrollRect.enabled = true;
        // Zeroing the overall slider makes Reflesh's tween run from empty up to the current value
        // each time the panel opens. The tween's completion callback is where overall tiers get
        // paid.
        totalTask.Find("Slider").GetComponent<Slider>().value = 0f;
        // The grey tint and hidden finish mark are the unreached look. The Reflesh tween callback
        // turns the tint white once five overall tiers are reached.
        totalTaskRewardBt.transform.Find("rewardImg").GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
        totalTaskRewardBt.transform.Find("finish").gameObject.SetActive(false);
        Reflesh();
    }
    public void Hide()
    {
        // Hide only switches off visibility and input through the CanvasGroup; it neither saves
        // the state nor clears any listener.
        cg.alpha = 0f;
        cg.interactable = false;
        cg.blocksRaycasts = false;
        toggleImg.sprite = Resources.Load<Sprite>("UI/shopping/未选项");
    }
    /// <summary>
    /// Rebuilds every sub-task row and the overall bar from TaskMgr counters and getRewardState. It
    /// runs from Show and again after every claim, and it re-wires each row's button listeners each
    /// time.
    /// </summary>
    private void Reflesh()
    {
        int i = 0;//当前子任务个数
        int j = 0;//所有子任务进度加和，用于刷新总任务进度
        // Rows are matched to TaskMgr.taskInfo by child order, so the hierarchy order must follow
        // the task list. There must also be no more children than tasks.
        foreach (Transform t in itemBar)
        {
            int smallTaskNum = 0;//当前任务完成的小任务个数   0/3、1/3  用于赋值进度条的value
            // These lookups are repeated on every Reflesh, so each row needs children with exactly
            // these names and paths.
            Slider taskProgress = t.Find("Slider").GetComponent<Slider>();
            Text progressTxt = t.Find("progressTxt").GetComponent<Text>();
            Text taskTxt = t.Find("taskTxt").GetComponent<Text>();
            Image taskImg = t.Find("taskImg").GetComponent<Image>();
            Button rewardBt = t.Find("rewardBt").GetComponent<Button>();
            Image rewardBtImg = rewardBt.transform.Find("Image").GetComponent<Image>();
            Text rewardTxtInBt = rewardBt.transform.Find("num").GetComponent<Text>();
            TaskConfig taskConfig = Singleton<TaskMgr>.Instance.taskInfo[i];
            Transform finishImg = rewardBt.transform.Find("finish");
            // The id picks which TaskMgr counter drives the row, and every case compares that
            // counter with level3, the last tier threshold. An id outside 0 to 7 leaves the row's
            // bar, text and finish mark as they were.
            switch (int.Parse(taskConfig.id))
            {
                case 0:
                    {
                        // The bar fill is counter divided by level3; for example, 12 kills with
                        // level3 = 20 gives 0.6. The text below stops at 'level3/level3' once the
                        // counter reaches level3.
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.killNum / (float)(int.Parse(taskConfig.level3));
                        if (Singleton<TaskMgr>.Instance.killNum < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.killNum + "/" + taskConfig.level3;
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/击杀坦克总数");
                        taskTxt.text = MainMenuUICtrl.getContentTxt("255");
                        // The number of tiers reached (0 to 3) decides the claim button state
                        // after the switch.
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.killNum, taskConfig);
                        // The finish mark shows only once all three tiers of this task have been
                        // claimed.
                        bool isFinish = (getRewardState["0"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 1:
                    {
                        // Same pattern as case 0, with the game level as the counter.
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.gameLevel / (float)(int.Parse(taskConfig.level3));
                        if (Singleton<TaskMgr>.Instance.gameLevel < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.gameLevel + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskTxt.text = MainMenuUICtrl.getContentTxt("256");
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/在游戏中升到xx级");
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.gameLevel, taskConfig);
                        bool isFinish = (getRewardState["1"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 2:
                    {
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.killTragetTankNum / (float)int.Parse(taskConfig.level3);
                        if (Singleton<TaskMgr>.Instance.killTragetTankNum < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.killTragetTankNum + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        // The row text depends on which tank model TaskMgr names. An unrecognized
                        // model leaves the text that was already there.
                        string part = Singleton<TaskMgr>.Instance.tankModle;

                        switch (part)
                        {
                            case "tank1":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("262");
                                break;
                            case "tank2":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("263");

                                break;
                            case "tank3":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("264");

                                break;

                            case "tank4":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("265");

                                break;

                            case "tank5":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("266");

                                break;

                            case "tank6":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("267");

                                break;
                            case "tank7":
                                taskTxt.text = MainMenuUICtrl.getContentTxt("268");

                                break;
                            default:
                                break;
                        }
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/使用不同的皮肤游戏");

                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.killTragetTankNum, taskConfig);
                        bool isFinish = (getRewardState["2"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 3:
                    {
                        // Cases 3 to 7 repeat the case 0 pattern, each with its own TaskMgr
                        // counter, text id and icon.
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.playTimes / (float)int.Parse(taskConfig.level3);
                        if (Singleton<TaskMgr>.Instance.playTimes < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.playTimes + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskTxt.text = MainMenuUICtrl.getContentTxt("257");
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/游戏局数");
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.playTimes, taskConfig);
                        bool isFinish = (getRewardState["3"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 4:
                    {
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.upgradeTimes / (float)int.Parse(taskConfig.level3);
                        if (Singleton<TaskMgr>.Instance.upgradeTimes < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.upgradeTimes + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskTxt.text = MainMenuUICtrl.getContentTxt("258");
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/升级xx次");
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.upgradeTimes, taskConfig);
                        bool isFinish = (getRewardState["4"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 5:
                    {
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.attackTimes / (float)int.Parse(taskConfig.level3);
                        if (Singleton<TaskMgr>.Instance.attackTimes < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.attackTimes + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskTxt.text = MainMenuUICtrl.getContentTxt("259");
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/一共发射炮弹");
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.attackTimes, taskConfig);
                        bool isFinish = (getRewardState["5"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 6:
                    {
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.watchadTimes / (float)int.Parse(taskConfig.level3);
                        if (Singleton<TaskMgr>.Instance.watchadTimes < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.watchadTimes + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskTxt.text = MainMenuUICtrl.getContentTxt("260");
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/看x次视频");
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.watchadTimes, taskConfig);
                        bool isFinish = (getRewardState["6"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                case 7:
                    {
                        taskProgress.value = (float)Singleton<TaskMgr>.Instance.demoPlayTimes / (float)int.Parse(taskConfig.level3);
                        if (Singleton<TaskMgr>.Instance.demoPlayTimes < int.Parse(taskConfig.level3))
                        {
                            progressTxt.text = Singleton<TaskMgr>.Instance.demoPlayTimes + "/" + int.Parse(taskConfig.level3);
                        }
                        else
                        {
                            progressTxt.text = taskConfig.level3 + "/" + taskConfig.level3;
                        }
                        taskTxt.text = MainMenuUICtrl.getContentTxt("261");
                        taskImg.sprite = Resources.Load<Sprite>("UI/task/进行x次试玩");
                        smallTaskNum = GetSamllTaskNum(Singleton<TaskMgr>.Instance.demoPlayTimes, taskConfig);
                        bool isFinish = (getRewardState["7"] < 3) ? false : true;
                        finishImg.gameObject.SetActive(isFinish);
                    }
                    break;
                default:
                    break;
            }
            string rewardPath = string.Empty;
            Image rewardBtImage = rewardBt.GetComponent<Image>();
            // With 0 tiers reached, the button shows tier 1's reward and is not clickable. With N
            // tiers reached and fewer than N claimed, it shows tier N's reward, and a click pays
            // every unclaimed tier up to N. Otherwise it is unclickable and previews tier N+1, or
            // tier 3 once all tiers are claimed.
            switch (smallTaskNum)
            {
                case 0:
                    //按钮变灰
                    rewardBtImage.raycastTarget = false;
                    // Reward strings are 'type|amount'. Type "0" picks the coin sprite and any
                    // other value picks the gem sprite.
                    rewardPath = taskConfig.reward1.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                    rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);
                    rewardTxtInBt.text = taskConfig.reward1.Split('|')[1];
                    break;
                case 1:
                    {
                        // ContainsKey lets an id missing from the state count as nothing claimed.
                        if ((getRewardState.ContainsKey(taskConfig.id)) && (getRewardState[taskConfig.id] >= 1))
                        {
                            // raycastTarget doubles as the clickable flag. It is read after this
                            // switch to choose the row button's background sprite.
                            rewardBtImage.raycastTarget = false;
                            rewardPath = taskConfig.reward2.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                            rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);
                            rewardTxtInBt.text = taskConfig.reward2.Split('|')[1];
                        }
                        else
                        {

                            rewardBtImage.raycastTarget = true;

                            rewardPath = taskConfig.reward1.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                            rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);
                            rewardTxtInBt.text = taskConfig.reward1.Split('|')[1];

                            // Old listeners are removed first, so repeated Reflesh calls do not
                            // stack claim handlers on the same button.
                            rewardBt.onClick.RemoveAllListeners();
                            rewardBt.onClick.AddListener(
                            () =>
                            {
                                // The amount is computed from the state before the state is
                                // updated below. Reversing these steps would pay nothing, because
                                // GetRewardLevel1 returns 0 once the state is 1.
                                int getRewardNum = GetRewardLevel1(taskConfig);
                                //当未领取时,为对应字典赋值
                                if (!getRewardState.ContainsKey(taskConfig.id))
                                {
                                    getRewardState.Add(taskConfig.id, 1);
                                }
                                else
                                {
                                    getRewardState[taskConfig.id] = 1;
                                }
                                // The task is removed from TaskMgr's unclaimed list only when it
                                // is present there.
                                if (Singleton<TaskMgr>.Instance.unGetStateLis.Contains(int.Parse(taskConfig.id)))
                                {
                                    Singleton<TaskMgr>.Instance.RemoveUnGetTask(int.Parse(taskConfig.id));
                                }

                                Singleton<GameAnalysticCtrl>.Instance.GA_Task(taskConfig.id, 1);
                                // Reflesh re-wires the buttons and retweens the overall bar with
                                // the new state. ShowAni then flies a copy of the reward icon and
                                // credits the amount using tier 1's reward type.
                                Reflesh();
                                ShowAni(rewardBtImg.GetComponent<RectTransform>(), int.Parse(taskConfig.reward1.Split('|')[0]), getRewardNum);
                            }
                            );
                        }
                    }
                    break;
                case 2:
                    {
                        if ((getRewardState.ContainsKey(taskConfig.id)) && (getRewardState[taskConfig.id] >= 2))
                        {
                            rewardBtImage.raycastTarget = false;
                            rewardPath = taskConfig.reward3.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                            rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);
                            rewardTxtInBt.text = taskConfig.reward3.Split('|')[1];
                        }
                        else
                        {

                            rewardBtImage.raycastTarget = true;
                            rewardPath = taskConfig.reward2.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                            rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);
                            rewardTxtInBt.text = taskConfig.reward2.Split('|')[1];

                            rewardBt.onClick.RemoveAllListeners();
                            rewardBt.onClick.AddListener(
                            () =>
                            {
                                // Pays tiers 1 and 2 together if tier 1 was never claimed. For
                                // example, rewards '0|100' and '0|200' with state 0 give 300.
                                int getRewardNum = GetRewardLevel2(taskConfig);
                                //当未领取时,为对应字典赋值
                                if (!getRewardState.ContainsKey(taskConfig.id))
                                {
                                    getRewardState.Add(taskConfig.id, 2);
                                }
                                else
                                {
                                    getRewardState[taskConfig.id] = 2;
                                }
                                if (Singleton<TaskMgr>.Instance.unGetStateLis.Contains(int.Parse(taskConfig.id)))
                                {
                                    Singleton<TaskMgr>.Instance.RemoveUnGetTask(int.Parse(taskConfig.id));
                                }
                                Reflesh();
                                Singleton<GameAnalysticCtrl>.Instance.GA_Task(taskConfig.id, 2);
                                // The amount is credited as tier 2's reward type.
                                ShowAni(rewardBtImg.GetComponent<RectTransform>(), int.Parse(taskConfig.reward2.Split('|')[0]), getRewardNum);
                            }
                            );
                        }
                    }
                    break;
                case 3:
                    {
                        if ((getRewardState.ContainsKey(taskConfig.id)) && (getRewardState[taskConfig.id] >= 3))
                        {
                            rewardBtImage.raycastTarget = false;
                            rewardPath = taskConfig.reward3.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                            rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);
                            rewardTxtInBt.text = taskConfig.reward3.Split('|')[1];
                        }
                        else
                        {
                            rewardBtImage.raycastTarget = true;
                            rewardPath = taskConfig.reward3.Split('|')[0] == "0" ? PathManager.coinPath1 : PathManager.gemPath1;
                            rewardBtImg.sprite = Resources.Load<Sprite>(rewardPath);

                            rewardTxtInBt.text = taskConfig.reward3.Split('|')[1];
                            rewardBt.onClick.RemoveAllListeners();
                            rewardBt.onClick.AddListener(
                            () =>
                            {
                                // State 1 pays reward2 plus reward3, state 2 pays only reward3,
                                // and state 3 pays nothing.
                                int getRewardNum = GetRewardLevel3(taskConfig);
                                if (!getRewardState.ContainsKey(taskConfig.id))
                                {
                                    getRewardState.Add(taskConfig.id, 3);
                                }
                                else
                                {
                                    getRewardState[taskConfig.id] = 3;
                                }
                                if (Singleton<TaskMgr>.Instance.unGetStateLis.Contains(int.Parse(taskConfig.id)))
                                {
                                    Singleton<TaskMgr>.Instance.RemoveUnGetTask(int.Parse(taskConfig.id));
                                }
                                Reflesh();
                                Singleton<GameAnalysticCtrl>.Instance.GA_Task(taskConfig.id, 3);
                                // The amount is credited as tier 3's reward type.
                                ShowAni(rewardBtImg.GetComponent<RectTransform>(), int.Parse(taskConfig.reward3.Split('|')[0]), getRewardNum);
                            }
                            );
                        }
                    }
                    break;
                default:
                    break;
            }
            //添加按钮声音
            rewardBt.onClick.AddListener(
            () =>
            {
                MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.button, GlobalPersistanceData.Instance.SFXVolume);
            });

            // Coin icons on the button are fitted to 80 by 80 and any other icon to 120 by 120.
            // The background sprite after this depends on raycastTarget.
            if (rewardPath == PathManager.coinPath1)
                //铜钱
                Singleton<TjTools>.Instance.SetTextureFit(rewardBtImg, new Vector2(80, 80));
            else
                //钻石
                Singleton<TjTools>.Instance.SetTextureFit(rewardBtImg, new Vector2(120, 120));
            //按钮变色
            if (!rewardBtImage.raycastTarget)
                rewardBtImage.sprite = Resources.Load<Sprite>("UI/task/未达成按钮");
            else
                rewardBtImage.sprite = Resources.Load<Sprite>("UI/task/达成按钮");

            #region 修改进度条节点上的数据 即小任务数据
            // Each row has three tier markers showing each tier's amount and icon. Coins fit 40 at
            // tier 1 and 50 at tiers 2 and 3, gems fit 70 and 80. A type other than 0 or 1 keeps
            // the marker's existing sprite.
            RectTransform reward1_Trans = t.Find("level1").GetComponent<RectTransform>();
            RectTransform reward2_Trans = t.Find("level2").GetComponent<RectTransform>();
            RectTransform reward3_Trans = t.Find("level3").GetComponent<RectTransform>();

            Text reward1_txt = reward1_Trans.Find("rewardTxt").GetComponent<Text>();
            Image reward1_image = reward1_Trans.Find("rewardTxt/Image").GetComponent<Image>();
            // Index 1 is the amount shown, and index 0 is the type that picks the icon.
            string[] strs1 = taskConfig.reward1.Split('|');
            reward1_txt.text = strs1[1];
            int reward1_index = int.Parse(strs1[0]);
            switch (reward1_index)
            {
                case 0:
                    reward1_image.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                    Singleton<TjTools>.Instance.SetTextureFit(reward1_image, new Vector2(40, 40));
                    break;
                case 1:
                    reward1_image.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                    Singleton<TjTools>.Instance.SetTextureFit(reward1_image, new Vector2(70, 70));
                    break;
                default:
                    break;
            }

            Text reward2_txt = reward2_Trans.Find("rewardTxt").GetComponent<Text>();
            Image reward2_image = reward2_Trans.Find("rewardTxt/Image").GetComponent<Image>();
            string[] strs2 = taskConfig.reward2.Split('|');
            reward2_txt.text = strs2[1];
            int reward2_index = int.Parse(strs2[0]);
            switch (reward2_index)
            {
                case 0:
                    reward2_image.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                    Singleton<TjTools>.Instance.SetTextureFit(reward2_image, new Vector2(50, 50));
                    break;
                case 1:
                    reward2_image.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                    Singleton<TjTools>.Instance.SetTextureFit(reward2_image, new Vector2(80, 80));
                    break;
                default:
                    break;
            }

            Text reward3_txt = reward3_Trans.Find("rewardTxt").GetComponent<Text>();
            Image reward3_image = reward3_Trans.Find("rewardTxt/Image").GetComponent<Image>();
            string[] strs3 = taskConfig.reward3.Split('|');
            reward3_txt.text = strs3[1];
            int reward3_index = int.Parse(strs3[0]);
            switch (reward3_index)
            {
                case 0:
                    reward3_image.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                    Singleton<TjTools>.Instance.SetTextureFit(reward3_image, new Vector2(50, 50));
                    break;
                case 1:
                    reward3_image.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                    Singleton<TjTools>.Instance.SetTextureFit(reward3_image, new Vector2(80, 80));
                    break;
                default:
                    break;
            }
            #endregion
            // Moves the task index forward in step with the child rows.
            i++;
        }
        // Overall progress j is the sum of claimed tiers across all sub-tasks, skipping the
        // overall key.
        foreach (var p in getRewardState)
        {
            if (p.Key != "-1")
            {
                j += p.Value;
            }
        }
        #region 更新进度条
        // Capped at 10 so the bar tops out at full. For example, 8 fully claimed tasks give 24,
        // which is clamped to 10 and gives a slider target of 1.0.
        if (j >= 10)
            j = 10;
        Slider totalSlder = totalTask.Find("Slider").GetComponent<Slider>();

        Tween t1 = null;
        // A tween is made only when the target differs from the slider's current value; it
        // animates over 0.6 seconds.
        if (totalSlder.value != (float)j / (float)10)
        {
            t1 = DOTween.To(() => { return totalSlder.value; }, (x) => { totalSlder.value = x; }, (float)j / 10f, 0.6f);
        }
        // Tier markers sit at fifths of the slider width measured from its centre, x = -w/2 +
        // w*k/5, all 65 units up. For example, w = 500 puts level2 at -50 and level5 at 250.
        float sliderWidth = totalSlder.GetComponent<RectTransform>().sizeDelta.x;
        //第一个
        RectTransform level1 = totalTask.Find("Slider/level1").GetComponent<RectTransform>();
        level1.localPosition = new Vector3(-sliderWidth / 2f + sliderWidth / 5f * 1f, 65, 0);
        Text txt1 = level1.Find("rewardTxt").GetComponent<Text>();
        Image totalGoodImage1 = level1.Find("rewardTxt/Image").GetComponent<Image>();
        // Overall tier rewards use the same 'type|amount' format as the sub-task rewards.
        string[] totalRewardStrs = Singleton<TaskMgr>.Instance.totlTaskConfig.reward1.Split('|');
        txt1.text = totalRewardStrs[1];
        int totalGoodIn1dex = int.Parse(totalRewardStrs[0]);
        switch (totalGoodIn1dex)
        {
            case 0:
                totalGoodImage1.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage1, new Vector2(50, 50));
                break;
            case 1:
                totalGoodImage1.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage1, new Vector2(80, 80));
                break;
            default:
                break;
        }
        //第二个
        RectTransform level2 = totalTask.Find("Slider/level2").GetComponent<RectTransform>();
        level2.localPosition = new Vector3(-sliderWidth / 2f + sliderWidth / 5f * 2f, 65, 0);
        Text txt2 = level2.Find("rewardTxt").GetComponent<Text>();
        Image totalGoodImage2 = level2.Find("rewardTxt/Image").GetComponent<Image>();
        string[] totalRewardStrs2 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward2.Split('|');
        txt2.text = totalRewardStrs2[1];
        int totalGoodIn1dex2 = int.Parse(totalRewardStrs2[0]);
        switch (totalGoodIn1dex2)
        {
            case 0:
                totalGoodImage2.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage2, new Vector2(50, 50));
                break;
            case 1:
                totalGoodImage2.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage2, new Vector2(80, 80));
                break;
            default:
                break;
        }
        //第三个
        RectTransform level3 = totalTask.Find("Slider/level3").GetComponent<RectTransform>();
        level3.localPosition = new Vector3(-sliderWidth / 2f + sliderWidth / 5f * 3f, 65, 0);
        Text txt3 = level3.Find("rewardTxt").GetComponent<Text>();
        Image totalGoodImage3 = level3.Find("rewardTxt/Image").GetComponent<Image>();
        string[] totalRewardStrs3 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward3.Split('|');
        txt3.text = totalRewardStrs3[1];
        int totalGoodIn1dex3 = int.Parse(totalRewardStrs3[0]);
        switch (totalGoodIn1dex3)
        {
            case 0:
                totalGoodImage3.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage3, new Vector2(50, 50));
                break;
            case 1:
                totalGoodImage3.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage3, new Vector2(80, 80));
                break;
            default:
                break;
        }
        //第四个
        RectTransform level4 = totalTask.Find("Slider/level4").GetComponent<RectTransform>();
        level4.localPosition = new Vector3(-sliderWidth / 2f + sliderWidth / 5f * 4f, 65, 0);
        Text txt4 = level4.Find("rewardTxt").GetComponent<Text>();
        Image totalGoodImage4 = level4.Find("rewardTxt/Image").GetComponent<Image>();
        string[] totalRewardStrs4 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward4.Split('|');
        txt4.text = totalRewardStrs4[1];
        int totalGoodIn1dex4 = int.Parse(totalRewardStrs4[0]);
        switch (totalGoodIn1dex4)
        {
            case 0:
                totalGoodImage4.sprite = Resources.Load<Sprite>(PathManager.coinPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage4, new Vector2(50, 50));
                break;
            case 1:
                totalGoodImage4.sprite = Resources.Load<Sprite>(PathManager.gemPath1);
                Singleton<TjTools>.Instance.SetTextureFit(totalGoodImage4, new Vector2(80, 80));
                break;
            default:
                break;
        }
        //第五个
        RectTransform level5 = totalTask.Find("Slider/level5").GetComponent<RectTransform>();
        // The fifth marker is only positioned here. Its reward comes from reward5 when
        // ShowTotalTaskAni arms tier 5.
        level5.localPosition = new Vector3(-sliderWidth / 2f + sliderWidth / 5f * 5f, 65, 0);
        // Stops the previous pulse and disables the button. The button comes back only if tier 5
        // is armed again in the callback below.
        if (totalTaskTween != null)
            totalTaskTween.Kill();
        totalTaskRewardBt.interactable = false;
        // Runs when the bar tween ends, so payouts follow the animation.
        t1.OnComplete(() =>
        {


            // Reached overall tiers are floor(value × 5), which is one tier per two claimed
            // sub-task tiers. For example, j = 7 gives value 0.7 and a = 3.
            int a = (int)((float)totalSlder.value * 5);
            for (int level = 1; level <= a; level++)
            {
                // Only tiers above the recorded count are paid. ShowTotalTaskAni raises the
                // recorded count to each of levels 1 to 4 as it pays them, so each of those pays
                // once.
                if (level > getRewardState["-1"])
                {
                    switch (level)
                    {
                        case 1:
                            ShowTotalTaskAni(totalGoodImage1.GetComponent<RectTransform>(), level);
                            break;
                        case 2:
                            ShowTotalTaskAni(totalGoodImage2.GetComponent<RectTransform>(), level);
                            break;
                        case 3:
                            ShowTotalTaskAni(totalGoodImage3.GetComponent<RectTransform>(), level);
                            break;
                        case 4:
                            ShowTotalTaskAni(totalGoodImage4.GetComponent<RectTransform>(), level);
                            break;
                        case 5:
                            {
                                // Tier 5 has no icon to fly, so null is passed, and that branch
                                // only arms the button. The state stays at 4 until the click, so
                                // each Reflesh arms it again and redraws the reward.
                                ShowTotalTaskAni(null, level);

                            }
                            break;
                        default:
                            break;
                    }
                }
            }
            // Reaching five tiers restores the full-colour reward icon. The finish mark appears
            // only once tier 5 has been claimed, which sets state 5.
            if (a >= 5)
            {
                totalTaskRewardBt.transform.Find("rewardImg").GetComponent<Image>().color = Color.white;
                if (getRewardState["-1"] < 5)
                {
                    totalTaskRewardBt.transform.Find("finish").gameObject.SetActive(false);
                }
                else
                {
                    totalTaskRewardBt.transform.Find("finish").gameObject.SetActive(true);
                }
            }
            else
            {
                totalTaskRewardBt.transform.Find("rewardImg").GetComponent<Image>().color = new Color(0.6f, 0.6f, 0.6f);
                totalTaskRewardBt.transform.Find("finish").gameObject.SetActive(false);
            }
        }
        );
        #endregion
    }
    /// <summary>
    /// Returns tier 1's amount only when nothing has been claimed yet; any other state gives 0.
    /// </summary>
    private int GetRewardLevel1(TaskConfig taskConfig)
    {
        int rewardNum = 0;
        switch (getRewardState[taskConfig.id])
        {
            case 0:
                //领取第1级
                rewardNum += int.Parse(taskConfig.reward1.Split('|')[1]);
                break;
            case 1:
                //已领取
                break;
            case 2:
                //已领取
                break;
            case 3:
                //已领取
                break;
        }
        return rewardNum;
    }
    /// <summary>
    /// Sums the amounts of tiers 1 and 2 not yet claimed. State 0 pays both, state 1 pays tier 2,
    /// and higher states pay nothing.
    /// </summary>
    private int GetRewardLevel2(TaskConfig taskConfig)
    {
        int rewardNum = 0;
        switch (getRewardState[taskConfig.id])
        {
            case 0:
                rewardNum += int.Parse(taskConfig.reward1.Split('|')[1]) + int.Parse(taskConfig.reward2.Split('|')[1]);
                break;
            case 1:
                rewardNum += int.Parse(taskConfig.reward2.Split('|')[1]);
                break;
            case 2:
                break;
            case 3:
                break;
        }
        return rewardNum;
    }
    /// <summary>
    /// Sums the unclaimed amounts through tier 3. For example, rewards '0|100', '0|200' and '0|300'
    /// with state 1 return 500.
    /// </summary>
    private int GetRewardLevel3(TaskConfig taskConfig)
    {
        int rewardNum = 0;
        switch (getRewardState[taskConfig.id])
        {
            case 0:
                rewardNum += int.Parse(taskConfig.reward1.Split('|')[1]) + int.Parse(taskConfig.reward2.Split('|')[1]) + int.Parse(taskConfig.reward3.Split('|')[1]);
                break;
            case 1:
                rewardNum += int.Parse(taskConfig.reward2.Split('|')[1]) + int.Parse(taskConfig.reward3.Split('|')[1]);
                break;
            case 2:
                rewardNum += int.Parse(taskConfig.reward3.Split('|')[1]);
                break;
            case 3:
                break;
        }
        return rewardNum;
    }
    /// <summary>
    /// Clones the icon under this panel at the icon's world position and flies it over one second
    /// to the coin or gem target while it grows. When the flight ends, it plays the pickup sound
    /// and destroys the clone.
    /// </summary>
    private void ShowAni(RectTransform traget, int typeId, int count)
    {
        RectTransform t = Instantiate(traget.gameObject, transform).GetComponent<RectTransform>();
        t.position = traget.position;
        // Centres the clone's pivot before it is moved and resized.
        t.pivot = Vector2.one * 0.5f;
        Tween T = null;
        switch (typeId)
        {
            case 0:
                //coin
                T = t.DOMove(coinPos.position, 1);
                DOTween.To(() => { return t.sizeDelta; }, (x) => { t.sizeDelta = x; }, coinPos.sizeDelta / 0.67f, 1);
                // The currency is credited when the flight starts, not when it arrives.
                GlobalPersistanceData.AddCoin(count);
                break;
            case 1:
                T = t.DOMove(gemPos.position, 1);
                DOTween.To(() => { return t.sizeDelta; }, (x) => { t.sizeDelta = x; }, gemPos.sizeDelta / 0.67f, 1);
                GlobalPersistanceData.AddGem(count);
                break;
            default:
                break;
        }
        T.OnComplete(() =>
        {
            switch (typeId)
            {
                case 0:
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.coinsget, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 1:
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.getgems, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                default:
                    break;
            }

            Destroy(t.gameObject);

        }
        );
    }
    /// <summary>
    /// Overall tiers 1 to 4 fly the matching icon, credit the reward and set the overall state to
    /// that level. Tier 5 instead arms the overall reward button with a reward chosen here.
    /// </summary>
    private void ShowTotalTaskAni(RectTransform traget, int level)
    {

        switch (level)
        {
            case 1:
                string[] strs1 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward1.Split('|');
                ShowAni(traget, int.Parse(strs1[0]), int.Parse(strs1[1]));
                getRewardState["-1"] = 1;
                break;
            case 2:
                string[] strs2 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward2.Split('|');
                ShowAni(traget, int.Parse(strs2[0]), int.Parse(strs2[1]));
                getRewardState["-1"] = 2;
                break;
            case 3:
                string[] strs3 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward3.Split('|');
                ShowAni(traget, int.Parse(strs3[0]), int.Parse(strs3[1]));
                getRewardState["-1"] = 3;
                break;
            case 4:
                string[] strs4 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward4.Split('|');
                ShowAni(traget, int.Parse(strs4[0]), int.Parse(strs4[1]));
                getRewardState["-1"] = 4;
                break;
            case 5:
                //获取总奖励
                string[] strs5_1;
                string[] strs5_2;
                // reward5 holds up to two entries split on '、'. The first is 'good|amount'. The
                // second is 'good|tankId|tankId…', scanned from index 1 for the first tank not yet
                // owned.
                string[] strs5 = Singleton<TaskMgr>.Instance.totlTaskConfig.reward5.Split('、');
                strs5_1 = null;
                strs5_2 = null;
                strs5_1 = strs5[0].Split('|');
                int tankRewardId = -1;
                if (strs5.Length > 1)
                {
                    strs5_2 = strs5[1].Split('|');
                    for (int i = 1; i < strs5_2.Length; i++)
                    {
                        if (!GlobalPersistanceData.GetTankCommodity(int.Parse(strs5_2[i])).Owned.Value)
                        {
                            tankRewardId = int.Parse(strs5_2[i]);
                            break;
                        }
                    }
                }


                int rewardId;
                // Random.Range with integer bounds excludes the max, so rewardId is 0 or 1 with
                // even odds when an unowned tank exists. Otherwise the first entry is always
                // chosen.
                if (tankRewardId != -1)
                {
                    rewardId = UnityEngine.Random.Range(0, 2);
                }
                else
                {
                    rewardId = 0;
                }

                totalTaskRewardBt.interactable = true;
                // Pulses the button's parent between normal size and 1.1 scale every 0.6 seconds
                // without end. Reflesh kills it through totalTaskTween.
                totalTaskTween = totalTaskRewardBt.transform.parent.DOScale(1.1f, 0.6f).SetLoops(-1, LoopType.Yoyo);
                // Clears the listener from any earlier arming, because tier 5 is armed again on
                // each Reflesh until claimed and the random pick may change.
                totalTaskRewardBt.onClick.RemoveAllListeners();
                if (rewardId == 0)
                {
                    totalTaskRewardBt.onClick.AddListener(
                       () =>
                       {
                           // Setting state 5 before Reflesh stops the callback from arming tier 5
                           // again and keeps the finish mark shown.
                           MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Task, (RewardGood)int.Parse(strs5_1[0]), int.Parse(strs5_1[1]), null);
                           getRewardState["-1"] = 5;
                           totalTaskRewardBt.transform.Find("finish").gameObject.SetActive(true);
                           Reflesh();
                       }
                       );
                }
                else
                {
                    totalTaskRewardBt.onClick.AddListener(
                       () =>
                       {
                           // The tank branch passes the chosen tank id where the currency branch
                           // passes an amount.
                           MonoSingleton<RewardManager>.Instance.ShowReward(RewardType.Task, (RewardGood)int.Parse(strs5_2[0]), tankRewardId, null);
                           getRewardState["-1"] = 5;
                           totalTaskRewardBt.transform.Find("finish").gameObject.SetActive(true);
                           Reflesh();
                       }
                       );
                }
                break;
            default:
                break;
        }
    }

    //获取小任务个数
    private int GetSamllTaskNum(int current, TaskConfig taskConfig)
    {
        // Thresholds level1 to level3 are read in ascending order. For example, with 5, 10 and 20,
        // current 12 returns 2 and current 20 or more returns 3.
        if (current < int.Parse(taskConfig.level1))
        {
            return 0;
        }
        else if (current < int.Parse(taskConfig.level2))
        {
            return 1;
        }
        else if (current < int.Parse(taskConfig.level3))
            return 2;
        else
            return 3;
    }
    /// <summary>
    /// Saves the claim state whenever the panel is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        SaveGetRewardState();
    }
    public void SaveGetRewardState()
    {
        // getRewardState is null if Start never ran. In that case nothing is written and the
        // stored state is left as it was.
        if (getRewardState != null)
        {
            ES2.Save(getRewardState, getRewardStateKey);
        }
    }
}
