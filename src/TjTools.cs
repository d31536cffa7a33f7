/*
 * Shared helpers reached through Singleton<TjTools>.Instance for elapsed seconds, EventTrigger
 * callbacks, ES2 loads with defaults, aspect-fitting sprites, finding the last active child,
 * drawing a text underline and placing UI over world points. The sprite-fit fields are scratch
 * state that each SetTextureFit call overwrites.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;


public class TjTools : Singleton<TjTools> {

   


    private Sprite sp;
    private Bounds bounds;
    private float length,wight,scal;


    /// <summary>
    /// Private, so code outside this class cannot construct it.
    /// </summary>
    private TjTools() { }


    public float GetSeconds(DateTime startTime, DateTime endTime) {
        
        long leftTicks = endTime.Ticks - startTime.Ticks;
        TimeSpan leftts = new TimeSpan(leftTicks);
        // Adds up the whole days, hours, minutes and seconds of the span and drops sub-second
        // parts: 1 min 30.7 s gives 90, and an end before the start gives a negative result.
        return leftts.Seconds + (leftts.Minutes * 60) + (leftts.Hours * 3600) + (leftts.Days * 3600 * 24);
    }

    /// <summary>
    /// 指定物体上的自动添加脚本，某事件触发后，执行相应的函数
    /// 例子：（去查看EventTriggerType，传进去不同参数能触发不同事件）
    /// Singleton<TjTools>.Instance.AddEventTrigger(roleContinue.transform, EventTriggerType.PointerClick, delegate (BaseEventData data)
    /// {
    ///      _roleContinue.gameObject.SetActive(false);
    ///      _noticeContinue.SetActive(true);
    /// });
    /// </summary>
    public void AddEventTrigger(Transform insObject, EventTriggerType eventType, UnityEngine.Events.UnityAction<BaseEventData> myFunction)
    {
        // Reuses an existing EventTrigger; each call appends a new entry, so registering the same
        // event twice makes both callbacks fire.
        EventTrigger trigger = insObject.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = insObject.gameObject.AddComponent<EventTrigger>();
        }
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventType;
        //绑定方法到Entry
        entry.callback.AddListener(myFunction);
        //EventTrigger整个接收Entry
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// ES2的Exists 和 Load被封装到Tools中，仅在ES2有对应key的时候才Load,否则返回调用方法入参的默认值
    /// //例：var value = Singleton<TjTools>.Instance.LoadES2<int>("cur",0);
    /// </summary>
    public T LoadES2<T>(string key,T defaultValue= default(T))
    {
        if (ES2.Exists(key)) {
            return ES2.Load<T>(key);
        } else {
            return defaultValue;
        }   
    }

    /// <summary>
    /// traget是目标对象的rect,tragetScal，是希望fit到的大小
    /// </summary>
    public void SetTextureFit(RectTransform traget,Vector2 tragetScal) {

        
        sp = traget.GetComponent<Image>().sprite;
        if (sp == null) {
            return;
        }

        bounds = sp.bounds;
        // Sprite bounds are in world units; multiplying by 100 turns them into the width and
        // height used for sizing.
        length = (bounds.max.x - bounds.min.x) * 100;
        wight = (bounds.max.y - bounds.min.y) * 100;
        scal = 0f;

        // Takes the smaller ratio so the sprite keeps its aspect and fits inside the box: bounds
        // 2x1 give 200x100, and a 100x100 target gives ratios 0.5 and 1, so the size becomes
        // 100x50.
        scal = (tragetScal.x / length) < (tragetScal.y / wight) ? (tragetScal.x / length) : (tragetScal.y / wight);
        traget.sizeDelta = new Vector2(length * scal, wight * scal);

    }

    public void SetTextureFit(Image traget, Vector2 tragetScal)
    {


        sp = traget.sprite;
        if (sp == null) {
            return;
        }

        bounds = sp.bounds;
        length = (bounds.max.x - bounds.min.x) * 100;
        wight = (bounds.max.y - bounds.min.y) * 100;
        scal = 0f;

        scal = (tragetScal.x / length) < (tragetScal.y / wight) ? (tragetScal.x / length) : (tragetScal.y / wight);
        traget.GetComponent<RectTransform>().sizeDelta = new Vector2(length * scal, wight * scal);

    }

    public Transform GetLastChildInScenes(Transform parentTf) {
        Transform leafChild = null;
        // Each active direct child overwrites the result, so the last active one in sibling order
        // wins; returns null when none is active.
        for (int i = 0; i < parentTf.childCount; i++) {
            if (parentTf.GetChild(i).gameObject.activeInHierarchy) {
                leafChild = parentTf.GetChild(i);
            }
        }
        return leafChild;
    }

    public Text CreateLink(Text text,UnityAction onClickBtn = null)
    {
        if (text == null) {
            return null;
        }

        // The clone becomes a child stretched across the original text, and its text is replaced
        // by underscores to draw a line under it.
        Text newText = GameObject.Instantiate(text);
        newText.name = "Underline";
        newText.transform.SetParent(text.transform);

        RectTransform rect = newText.rectTransform;

        rect.anchoredPosition3D = Vector3.zero;
        rect.offsetMax = Vector2.zero;
        rect.offsetMin = Vector2.zero;
        rect.anchorMax = Vector2.one;
        rect.anchorMin = Vector2.zero;

        newText.text = "_";
        float showTextWidth = newText.preferredWidth;
        Debug.Log(showTextWidth);
        float showTextWidth1 = text.preferredWidth;
        Debug.Log(showTextWidth1);



        // This is the number of underscores that spans the text: a 120-wide label with 10-wide
        // underscores gives 12, and the loop starting at 1 adds 11 to the one already set.
        int showTextWidthCount = (int)Mathf.Round(showTextWidth1 / showTextWidth);
        Debug.Log(showTextWidthCount);
        for (int i = 1; i < showTextWidthCount; i++)
        {
            newText.text += "_";
        }

        if (onClickBtn != null)
        {           
            // The Button goes on the original text object, not on the underline clone.
            Button btn = text.gameObject.AddComponent<Button>();
            btn.onClick.AddListener(onClickBtn);
        }
        

        return newText;
    }

    public void UpdateUIPosition(Vector3 traget,GameObject ui_Canvas, Camera UI_Camera, RectTransform uiRect)
    {

        Vector2 tempUILocation = Camera.main.WorldToScreenPoint(traget);
        Vector2 canUseUILocation;
        // Converts the world point to screen space with Camera.main, then into the canvas
        // rectangle's local space with the UI camera. The position changes only when that
        // conversion succeeds.
        bool isRect = RectTransformUtility.ScreenPointToLocalPointInRectangle(ui_Canvas.transform as RectTransform, tempUILocation, UI_Camera, out canUseUILocation);
        if (isRect)
        {
            uiRect.anchoredPosition = canUseUILocation;
            Vector3 uiPositionOld = uiRect.transform.localPosition;
            uiPositionOld.z = 0;
            uiRect.transform.localPosition = uiPositionOld;
        }
    }
}
