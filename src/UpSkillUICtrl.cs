/*
 * Level rises of the player's tank arrive through the group's update event and are queued one
 * entry per level, so a jump of several levels still yields one choice each. ShowNext takes the
 * next queued level, fills the buttons and opens the panel; when the queue is empty it closes the
 * panel and raises evtUpSkillShow(false). Choose turns the picked button into an input entity and
 * calls ShowNext again. choices and showLevel carry the shown offer from ShowNext to Choose.
 */
using System.Collections.Generic;
using Entitas;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 升级选技能: each level the player's tank gains offers up to three skills drawn from
/// MyInfoData.getRandomSkill(level) on the buttons panel/skill0..skill2 (each with its Text). A
/// click upgrades the tank with that skill (an UpSkill input entity for UpSkillSystem, as
/// AIUpLevelSystem makes for the AI). Levels gained before a choice wait their turn. An active
/// skill (speed-up, shield, charge, charged shot) shows the SkillButton that SkillButtonSystem
/// hides at the start.
/// </summary>
public class UpSkillUICtrl : MonoBehaviour
{
    GameObject panel;
    Button[] skillBtns;
    Text[] skillTexts;
    List<SkillType> choices = new List<SkillType>();
    /// <summary>
    /// Levels still waiting for a choice, in order; a rise from 2 to 5 queues 3, 4 and 5.
    /// </summary>
    Queue<int> levels = new Queue<int>();
    int showLevel;

    void Start()
    {
        panel = transform.Find("panel").gameObject;
        skillBtns = new Button[3];
        skillTexts = new Text[3];
        for (int i = 0; i < skillBtns.Length; i++)
        {
            // A per-iteration copy: a for loop shares i, so without it every listener would see 3.
            int index = i;
            skillBtns[i] = panel.transform.Find("skill" + i).GetComponent<Button>();
            skillTexts[i] = skillBtns[i].transform.Find("Text").GetComponent<Text>();
            skillBtns[i].onClick.AddListener(() => { Choose(index); });
        }
        panel.SetActive(false);
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level, GameMatcher.ID)).OnEntityUpdated += UpLevel;
    }

    void OnDestroy()
    {
        Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Tank, GameMatcher.Level, GameMatcher.ID)).OnEntityUpdated -= UpLevel;
    }

    void UpLevel(IGroup<GameEntity> group, GameEntity entity, int index, IComponent previousComponent, IComponent newComponent)
    {
        LevelComponent previous = previousComponent as LevelComponent;
        LevelComponent now = newComponent as LevelComponent;
        // Only raises of the player's level count; a lower or equal level, or a missing old or new
        // component, is ignored.
        if (entity.iD.ID != MyInfoData.ID || previous == null || now == null || now.Level <= previous.Level)
        {
            return;
        }
        for (int level = previous.Level + 1; level <= now.Level; level++)
        {
            levels.Enqueue(level);
        }
        // While an offer is open, new levels only join the queue.
        if (!panel.activeSelf)
        {
            ShowNext();
        }
    }

    void ShowNext()
    {
        if (levels.Count == 0)
        {
            panel.SetActive(false);
            GameEvent.evtUpSkillShow.Invoke(false);
            return;
        }
        showLevel = levels.Dequeue();
        List<string> skills = MyInfoData.getRandomSkill(showLevel);
        choices.Clear();
        // Picks at random without repeats by removing each pick; with two skills listed, two
        // buttons show and the third is hidden.
        while (skills.Count > 0 && choices.Count < skillBtns.Length)
        {
            int i = Random.Range(0, skills.Count);
            choices.Add((SkillType)System.Enum.Parse(typeof(SkillType), skills[i]));
            skills.RemoveAt(i);
        }
        // A level with no skills is skipped and the next queued level is tried.
        if (choices.Count == 0)
        {
            ShowNext();
            return;
        }
        for (int i = 0; i < skillBtns.Length; i++)
        {
            skillBtns[i].gameObject.SetActive(i < choices.Count);
            if (i < choices.Count)
            {
                skillTexts[i].text = choices[i].ToString();
            }
        }
        panel.SetActive(true);
        GameEvent.evtUpSkillShow.Invoke(true);
    }

    void Choose(int index)
    {
        // choices keeps button order, so the button index picks its skill.
        SkillType skill = choices[index];
        InputEntity upSkillEntity = Contexts.sharedInstance.input.CreateEntity();
        upSkillEntity.isUpSkill = true;
        upSkillEntity.AddSkill(showLevel, MyInfoData.ID, skill);
        GA_Ctrl.Gameskillchoose(showLevel, skill.ToString());
        if (skill == SkillType.speedUp || skill == SkillType.Shield || skill == SkillType.Charge || skill == SkillType.xuliFire)
        {
            GameObject skillButton = GameObject.Find("Canvas").transform.Find("SkillButton").gameObject;
            skillButton.SetActive(true);
        }
        ShowNext();
    }
}
