/*
 * Shows localized tip messages one at a time through a single instance that is created lazily and
 * survives scene loads. setTips queues content IDs and starts showing at once when the queue was
 * empty. fadeOut holds a tip for 2 seconds, fades it, removes it from the front of the queue and
 * shows the next one. The head of the list is always the tip on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TipsCtrl : MonoBehaviour
{
    static TipsCtrl _instance;
    public static TipsCtrl instance
    {
        get
        {
            // Unity's null check also counts a destroyed instance as null, so a fresh one is
            // loaded from the "Tips" resource and kept with DontDestroyOnLoad.
            if (_instance == null)
            {
                GameObject game = (GameObject)GameObject.Instantiate(Resources.Load("Tips"));
                _instance = game.GetComponent<TipsCtrl>();
                GameObject.DontDestroyOnLoad(game);
            }
            return _instance;
        }
    }
    public CanvasGroup _CanvasGroup;
    public Text tipsText;

    private float _time = 0;
    public float fadeOutTime = 1;

    /// <summary>
    /// Queue of pending content IDs; index 0 is the tip being displayed, and duplicates are kept.
    /// </summary>
    private List<string> list = new List<string>();




    // Use this for initialization
    void Awake()
    {
    }




    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {

    }

    public void setTips(string contentID)
    {
        // The ID is added after fadeIn is called. fadeOut waits 2 seconds before removing the
        // head, so this ID becomes list[0] while it is displayed.
        if (list.Count == 0)
        {
            fadeIn(contentID);
        }

        list.Add(contentID);
    }

    void fadeIn(string contentID)
    {
        tipsText.text = getContentTxt(contentID);
        _CanvasGroup.alpha = 1;
        // The coroutine is started by name, so it can also be stopped by that name.
        StartCoroutine("fadeOut");
    }

    IEnumerator fadeOut()
    {
        yield return new WaitForSeconds(2);
        _time = fadeOutTime;
        while (_time > 0)
        {
            yield return null;
            // _time falls at twice real time, so with fadeOutTime 1 the alpha drops from 1 to 0 in
            // 0.5 seconds. With fadeOutTime 0 the loop never runs and the alpha stays at 1.
            _time -= Time.deltaTime * 2;
            if (_time <= 0)
            {
                _time = 0;
            }
            _CanvasGroup.alpha = _time / fadeOutTime;
        }

        yield return null;
        // Removes the tip just shown, then chains straight to the next queued one, if any.
        if (list.Count > 0)
        {
            list.RemoveAt(0);
        }

        if (list.Count > 0)
        {
            fadeIn(list[0]);
        }
    }

    /// <summary>
    /// Picks the text field matching the current language; any other language returns an empty
    /// string.
    /// </summary>
    string getContentTxt(string contentID)
    {
        string tmpStr = string.Empty;
        if (GlobalPersistanceData.GetCurrentLanguage() == Language.CNSimple)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).CNSimple;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.CNTrad)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).CNTrad;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.English)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).English;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Japanese)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Japanese;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.German)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).German;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Swedish)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Swedish;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Danish)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Danish;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Thai)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Thai;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Korean)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Korean;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Arabic)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Arabic;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Portuguese)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Portuguese;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.French)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).French;
        }
        else if (GlobalPersistanceData.GetCurrentLanguage() == Language.Russian)
        {
            tmpStr = MyInfoData.getTextConfigure(contentID).Russian;
        }

        return tmpStr;
    }
}
