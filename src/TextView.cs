/*
 * Shows localized text on a Text component, chosen from a space-separated list of text config IDs.
 * Init parses String2Ids into Ids, caches each ID's TextConfig from MyInfoData, and shows the
 * first entry. SetCurrentID picks an entry by its position in that list. From Awake until
 * OnDestroy the component listens to GlobalPersistanceData's language-change event and redraws the
 * current ID in the new language through Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TextView : MonoBehaviour
{
    /// <summary>
    /// Filled from String2Ids by WriteString2Ids; SetCurrentID indexes it by position, not by
    /// value.
    /// </summary>
    public List<int> Ids = new List<int>();
    private Dictionary<int, TextConfig> TextConfigDict = new Dictionary<int, TextConfig>();
    public string String2Ids;
    private Text text;
    /// <summary>
    /// The config ID currently displayed, which LanguageChange shows again in the new language.
    /// </summary>
    public int ID;
    private bool isInit = false;
    // Use this for initialization
    private void Awake()
    {
        GlobalPersistanceData.CurrentLanguageChangeEvent.AddListener(LanguageChange);
        Init();
    }

    /// <summary>
    /// Takes a position in Ids: with Ids {12, 40}, SetCurrentID(1) shows config 40. Positions
    /// outside 0..Count-1 are logged and ignored.
    /// </summary>
    public void SetCurrentID(int id)
    {
        if (id >= Ids.Count || id < 0)
        {
            Debug.Log("SetCurrentID out of range:" + id);
            return;
        }
        ID = Ids[id];
        Show(ID, GlobalPersistanceData.GetCurrentLanguage());
    }

    public void WriteString2Ids()
    {
        Ids.Clear();
        // Tokens that fail to parse are skipped, including empty ones produced by double spaces:
        // "3  x 7" gives Ids {3, 7}.
        string[] array = String2Ids.Split(' ');
        foreach (string value in array)
        {
            int tmp2Int = 0;
            if (int.TryParse(value, out tmp2Int))
            {
                Ids.Add(tmp2Int);
            }
        }
    }
    public void Init()
    {
        // Returns at once on repeat calls, so the dictionary keys are not added a second time.
        if (isInit)
        {
            return;
        }
        WriteString2Ids();
        text = GetComponent<Text>();
        foreach (var item in Ids)
        {
            var config = MyInfoData.getTextConfigure(item);
            // A missing config is only logged and is still stored as null. IDs in String2Ids must
            // be unique, because Dictionary.Add throws on a repeated key.
            if (config == null)
            {
                Debug.LogError(item+ this.gameObject.name);
            }
            TextConfigDict.Add(item, config);
        }
        if (Ids.Count > 0)
        {
            SetCurrentID(0);
        }

        isInit = true;
    }

    private void OnDestroy()
    {
        GlobalPersistanceData.CurrentLanguageChangeEvent.RemoveListener(LanguageChange);
    }

    private void LanguageChange(Language lang)
    {
        Show(ID, lang);
    }

    public void Show(int id, Language lang)
    {

        // IDs that Init did not cache are logged and leave the current text unchanged.
        if (!TextConfigDict.ContainsKey(id))
        {
            Debug.LogError("我没有这个Id对应的文字" + id);
            return;
        }


        // A Language value with no case here leaves the current text as it is.
        switch (lang)
        {
            case Language.CNSimple:
                text.text = TextConfigDict[id].CNSimple;
                break;
            case Language.CNTrad:
                text.text = TextConfigDict[id].CNTrad;
                break;
            case Language.English:
                text.text = TextConfigDict[id].English;
                break;
            case Language.Japanese:
                text.text = TextConfigDict[id].Japanese;

                break;
            case Language.German:
                text.text = TextConfigDict[id].German;

                break;
            case Language.Swedish:
                text.text = TextConfigDict[id].Swedish;

                break;
            case Language.Korean:
                text.text = TextConfigDict[id].Korean;

                break;
            case Language.Danish:
                text.text = TextConfigDict[id].Danish;

                break;
            case Language.Thai:
                text.text = TextConfigDict[id].Thai;

                break;
            case Language.Arabic:
                text.text = TextConfigDict[id].Arabic;

                break;
            case Language.Portuguese:
                text.text = TextConfigDict[id].Portuguese;

                break;

            case Language.French:
                text.text = TextConfigDict[id].French;

                break;
            case Language.Russian:
                text.text = TextConfigDict[id].Russian;

                break;
            case Language.Vietnames:
                text.text = TextConfigDict[id].Vietnamese;

                break;
            case Language.Turkish:
                text.text = TextConfigDict[id].Turkish;

                break;
        }
    }

}

/// <summary>
/// One row of localized strings for a text ID, with one field per language. Show reads the field
/// that matches the Language value it is given.
/// </summary>
[System.Serializable]
public class TextConfig
{
    public string ID;
    public string CNSimple;
    public string CNTrad;
    public string English;
    public string Japanese;
    public string German;
    public string Swedish;
    public string Korean;
    public string Danish;
    public string Thai;
    public string Arabic;
    public string Portuguese;
    public string French;
    public string Russian;
    public string Vietnamese;
    public string Turkish;
    public string Permanecer;
}
