/*
 * Keeps a live leaderboard of tanks. Entitas group events for entities with score, name and tank
 * components feed three static dictionaries keyed by entity ID. Each change re-sorts the scores
 * and redraws five UI rows, and after a delay the top three tanks get crown models parented to
 * them. The local player's row is tinted and, if it is outside the top four, shown in the fifth
 * row with its real rank. Its rank, kill count and coin estimate are published through static
 * fields. Because the dictionaries are static, Awake and a high-level restart clear them before
 * new tanks arrive.
 */
using UnityEngine;
using Entitas;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class ChartCtrl : MonoBehaviour {

    /// <summary>
    /// Display scores by ID. Tanks other than the local player carry an extra 0.4, so they sort
    /// ahead on ties while the shown integer part stays the same.
    /// </summary>
    public static Dictionary<int, float> TankScore = new Dictionary<int, float>();
    /// <summary>
    /// Names by ID, looked up for each row that ShowScore fills.
    /// </summary>
    public static Dictionary<int, string> TankName = new Dictionary<int, string>();

    /// <summary>
    /// Five rows are used: indexes 0 to 3 hold ranks one to four, and index 4 holds either fifth
    /// place or the local player's own rank.
    /// </summary>
    public GameObject[] scoreItem;
    /// <summary>
    /// Crown instances for first, second and third place, created on first use and then moved
    /// between tanks.
    /// </summary>
    GameObject oneCrown;
    GameObject twoCrown;
    GameObject threeCrown;
    /// <summary>
    /// Stays false until 15 seconds after SetIsShowCrown(true), so no crowns are placed before
    /// then.
    /// </summary>
    bool isShowCrown = false;
    /// <summary>
    /// Entities by ID, used to find a tank's GameObject when attaching a crown.
    /// </summary>
    public static Dictionary<int, GameEntity> tankDic = new Dictionary<int, GameEntity>();


    GameContext gamectx;
    IGroup<GameEntity> tanks;

    /// <summary>
    /// Local player's one-based rank, kill count and coin estimate, exposed as statics and updated
    /// as scores change.
    /// </summary>
    public static int MyRanking;
    public static int MyKillCount = 0;
    public static int MyCoinCount = 0;
    Color colorOther;
    Color colorMyself;

    public CanvasGroup cg;

    /// <summary>
    /// Visibility is set first. The static dictionaries are emptied before init subscribes, so
    /// entries left from an earlier instance can't mix into the new match.
    /// </summary>
    void Awake()
    {
        MyLog.DebugLog("paihangban  awake", MyLog.LogColor.blue);
        initUI();
        TankScore.Clear();
        TankName.Clear();
        tankDic.Clear();
        initPosition();
        init();
        SetIsShowCrown(true);
    }

    /// <summary>
    /// Only the high-level mode resets the board on a restart; other modes and other game-over
    /// operations leave the dictionaries as they are.
    /// </summary>
    void OnReplayGame(GameOverOperationType operationType)
    {
        if(GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.HighLevel)
        {
            if (operationType == GameOverOperationType.restart)
            {
                TankScore.Clear();
                TankName.Clear();
                tankDic.Clear();
                initPosition();
            }
        }
        
    }
    void Update()
    {

    }

    /// <summary>
    /// Sets anchors and pivot to the same top corner, so anchoredPosition is an offset from that
    /// corner. With SceneCtrl's ihponeX or ipad flag set, the board sits 150 right and 50 down from
    /// the top-left unless left-handed play is on. In every other case it sits 50 in and 50 down
    /// from the top-right.
    /// </summary>
    private void initPosition()
    {
        RectTransform TR = transform.GetComponent<RectTransform>();
        if (SceneCtrl.instance.ihponeX || SceneCtrl.instance.ipad)
        {   //刘海屏
            if (!GlobalPersistanceData.Instance.UseLeftHanded)
            {
                TR.anchorMax = new Vector2(0, 1);
                TR.anchorMin = new Vector2(0, 1);
                TR.pivot = new Vector2(0, 1);
                TR.anchoredPosition = new Vector2(150, -50);
            }
            else
            {
                TR.anchorMax = new Vector2(1, 1);
                TR.anchorMin = new Vector2(1, 1);
                TR.pivot = new Vector2(1, 1);
                TR.anchoredPosition = new Vector2(-50, -50);
            }
        }
        else
        {
            TR.anchorMax = new Vector2(1, 1);
            TR.anchorMin = new Vector2(1, 1);
            TR.pivot = new Vector2(1, 1);
            TR.anchoredPosition = new Vector2(-50, -50);
        }


    }

    /// <summary>
    /// Subscribes to additions and component updates on the tank group; OnDestroy removes exactly
    /// these handlers and the game-over listener. The local player's rows are cyan and all others
    /// white.
    /// </summary>
    void init()
    {
        gamectx = Contexts.sharedInstance.game;
        tanks = gamectx.GetGroup(GameMatcher.AllOf(GameMatcher.Score, GameMatcher.Name, GameMatcher.Tank));
        tanks.OnEntityAdded += AddScore;
        tanks.OnEntityUpdated += UpdateScore;
        GameEvent.evtGameOver.AddListener(OnReplayGame);
        colorOther = new Color(1, 1, 1);
        colorMyself = new Color(0, 1, 1);
    }

    /// <summary>
    /// Recomputes one tank's sort score on a component change. The loop only checks whether the ID
    /// is already ranked: if it isn't, modifyScore stays 0 and the ID is written with 0. For the
    /// local player it also refreshes MyKillCount from the score, and MyCoinCount as the kill-bonus
    /// coin for that score plus level times the per-level bonus, both parsed from configuration
    /// strings.
    /// </summary>
    void UpdateScore(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        float modifyScore = 0;
        foreach (var item in TankScore)
        {
            if (item.Key == entity.iD.ID)
            {

                if (entity.iD.ID == MyInfoData.ID)
                {
                    MyKillCount = entity.score.score;
                    MyCoinCount = int.Parse(MyInfoData.getGameOverKillBonusConfigure(entity.score.score).coin) + entity.level.Level * int.Parse(MyInfoData.getGameOverLevelBonusConfigure().a);
                    modifyScore = entity.score.score;
                }
                else
                {
                    // Example: another tank on 3 kills gets 3.4, so it sorts above a local player
                    // on 3.0, yet both rows display 3.
                    modifyScore = entity.score.score + 0.4f;
                }
                break;
            }
        }
        TankScore[entity.iD.ID] = modifyScore;
        SortDic(TankScore);
    }

    /// <summary>
    /// The group and the game-over event outlive this component, so the handlers must be removed
    /// here to stop calls into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        tanks.OnEntityAdded -= AddScore;
        tanks.OnEntityUpdated -= UpdateScore;
        GameEvent.evtGameOver.RemoveListener(OnReplayGame);
    }

    void Destroy()
    {

    }

    /// <summary>
    /// Passing true only starts the 15-second delay. Passing false hides any crowns that exist and
    /// stops further crown placement at once.
    /// </summary>
    public void SetIsShowCrown(bool isShow)
    {
        if (isShow)
        {
            StartCoroutine("SetShow");
        }
        else
        {
            isShowCrown = false;
            if (oneCrown != null)
            {
                oneCrown.SetActive(false);
            }
            if (twoCrown != null)
            {
                twoCrown.SetActive(false);
            }
            if (threeCrown != null)
            {
                threeCrown.SetActive(false);
            }
        }

    }

    IEnumerator SetShow()
    {
        yield return new WaitForSeconds(15);
        isShowCrown = true;
    }

    /// <summary>
    /// Each row needs children named Name, Score and num, each with a Text component; otherwise
    /// Find returns null and this throws.
    /// </summary>
    void SetColor(GameObject go, Color color)
    {
        go.transform.Find("Name").GetComponent<Text>().color = color;
        go.transform.Find("Score").GetComponent<Text>().color = color;
        go.transform.Find("num").GetComponent<Text>().color = color;
    }

    /// <summary>
    /// Assigning to dic replaces only the local reference, so TankScore itself keeps its order.
    /// ShowScore receives a new dictionary built from the scores sorted highest first.
    /// </summary>
    void SortDic(Dictionary<int, float> dic)
    {
        dic = dic.OrderByDescending(entry => entry.Value).ToDictionary(pair => pair.Key, pair => pair.Value);
        ShowScore(dic);
    }

    /// <summary>
    /// Registers or overwrites a tank's score, name and entity when it joins the group, so a
    /// re-added ID replaces its old entries instead of throwing on a duplicate key; it then redraws
    /// the board.
    /// </summary>
    void AddScore(IGroup<GameEntity> group, GameEntity entity, int index, IComponent component)
    {
        if (!TankScore.ContainsKey(entity.iD.ID))
        {

            if (entity.iD.ID == MyInfoData.ID)
            {
                TankScore.Add(entity.iD.ID, (float)entity.score.score);
            }
            else
            {
                TankScore.Add(entity.iD.ID, (float)entity.score.score + 0.4f);
            }
        }
        else
        {
            if (entity.iD.ID == MyInfoData.ID)
            {
                TankScore[entity.iD.ID] = (float)entity.score.score;
            }
            else
            {
                TankScore[entity.iD.ID] = (float)entity.score.score + 0.4f;
            }

        }
        if (!TankName.ContainsKey(entity.iD.ID))
        {
            TankName.Add(entity.iD.ID, entity.name.name);
        }
        else
        {
            TankName[entity.iD.ID] = entity.name.name;
        }
        if (!tankDic.ContainsKey(entity.iD.ID))
        {
            tankDic.Add(entity.iD.ID, entity);
        }
        else
        {
            tankDic[entity.iD.ID] = entity;
        }
        
        SortDic(TankScore);
    }

    /// <summary>
    /// Walks the sorted scores. The first four fill rows 0 to 3. Row 4 then shows either the
    /// fifth-placed tank or the local player's true rank, and the loop stops once row 4 is filled.
    /// The top four rows leave their num labels unchanged.
    /// </summary>
    void ShowScore(Dictionary<int, float> dic)
    {
        int count = 0;
        bool isShow = false;
        foreach (var item in dic)
        {
            // A count of 0 to 3 maps to rows 0 to 3, that is, ranks one to four.
            if (count <= 3)
            {
                scoreItem[count].transform.Find("Name").GetComponent<Text>().text = TankName[item.Key];
                // Truncating to int hides the 0.4 tie-break added to other tanks.
                scoreItem[count].transform.Find("Score").GetComponent<Text>().text = ((int)item.Value).ToString();
                if (item.Key == MyInfoData.ID)
                {
                    isShow = true;
                    SetColor(scoreItem[count], colorMyself);
                    MyRanking = count + 1;
                }
                else
                {
                    SetColor(scoreItem[count], colorOther);

                }

            }
            else
            {
                // If the local player is already in the top four, or not ranked at all, row 4
                // takes the fifth-placed tank labelled 5. Otherwise later tanks are skipped until
                // the local player is found; for example, seventh place puts that player in row 4
                // labelled 7.
                if (isShow || !dic.ContainsKey(MyInfoData.ID))
                {
                    scoreItem[4].transform.Find("Name").GetComponent<Text>().text = TankName[item.Key];
                    scoreItem[4].transform.Find("Score").GetComponent<Text>().text = ((int)item.Value).ToString();
                    scoreItem[4].transform.Find("num").GetComponent<Text>().text = "5";
                    // This branch is taken either by the first tank past the top four or not at
                    // all, so count is 4 here and the colour goes to row 4.
                    SetColor(scoreItem[count], colorOther);
                    break;
                }
                else
                {
                    if (item.Key == MyInfoData.ID)
                    {
                        scoreItem[4].transform.Find("Name").GetComponent<Text>().text = TankName[item.Key];
                        scoreItem[4].transform.Find("Score").GetComponent<Text>().text = ((int)item.Value).ToString();
                        scoreItem[4].transform.Find("num").GetComponent<Text>().text = (count + 1).ToString();
                        MyRanking = count + 1;
                        SetColor(scoreItem[4], colorMyself);
                        break;
                    }
                }
            }
            // The count is incremented before the switch, so 1, 2 and 3 mean first, second and
            // third place. Tanks skipped while searching for the local player reach counts above 3
            // and get no crown.
            count++;
            if (isShowCrown && tankDic[item.Key].hasGameObject)
            {
                switch (count)
                {
                    case 1:
                        if (oneCrown == null)
                        {
                            // Loaded from Resources once and then reused. SetParent keeps its
                            // world scale of 0.35, and the crown is placed 5 units above the
                            // tank's origin in the tank's local space.
                            oneCrown = GameObject.Instantiate(Resources.Load<GameObject>("huangguan_jin"));
                            oneCrown.transform.localScale = Vector3.one * 0.35f;
                        }
                        oneCrown.SetActive(true);
                        oneCrown.transform.SetParent(tankDic[item.Key].gameObject.gameObject.transform);
                        oneCrown.transform.localPosition = Vector3.up * 5;
                        break;
                    case 2:
                        if (twoCrown == null)
                        {
                            twoCrown = GameObject.Instantiate(Resources.Load<GameObject>("huangguan_yin"));
                            twoCrown.transform.localScale = Vector3.one * 0.35f;

                        }
                        twoCrown.SetActive(true);
                        twoCrown.transform.SetParent(tankDic[item.Key].gameObject.gameObject.transform);
                        twoCrown.transform.localPosition = Vector3.up * 5;
                        break;
                    case 3:
                        if (threeCrown == null)
                        {
                            threeCrown = GameObject.Instantiate(Resources.Load<GameObject>("huangguan_tong"));
                            threeCrown.transform.localScale = Vector3.one * 0.35f;

                        }
                        threeCrown.SetActive(true);
                        threeCrown.transform.SetParent(tankDic[item.Key].gameObject.gameObject.transform);
                        threeCrown.transform.localPosition = Vector3.up * 5;
                        break;
                }
            }
        }




    }


    /// <summary>
    /// MidLevel mode hides the board through the CanvasGroup; it still subscribes and updates, only
    /// invisibly.
    /// </summary>
    void initUI()
    {
        if(GlobalPersistanceData.CurrentGameMode == GlobalPersistanceData.GameMode.MidLevel)
        {
            hide();
        }
        else
        {
            show();
        }
    }

    void show()
    {
        cg.alpha = 1;
        cg.interactable = true;
        cg.blocksRaycasts = true;
    }
    void hide()
    {
        cg.alpha = 0;
        cg.interactable = false;
        cg.blocksRaycasts = false;
    }

}
