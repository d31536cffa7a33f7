/*
 * Auto-scrolls a ScrollRect downward at 0.05 normalized units per second, so one pass takes 20
 * seconds, and wraps back to the top. A pointer press on it stops the scrolling for good.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TestScroll : MonoBehaviour {

    private ScrollRect rect;
    /// <summary>
    /// Static, so a press on any instance stops every TestScroll; nothing here sets it back to
    /// true.
    /// </summary>
    public static bool isMove;


    private void Start()
    {
        isMove = true;
        //监听按下事件  
        rect = GetComponent<ScrollRect>();
        rect.verticalNormalizedPosition = 1f;
        //当点击鼠标触屏时停止滚动并改变状态isMove 
        Singleton<TjTools>.Instance.AddEventTrigger(transform, EventTriggerType.PointerDown, delegate (BaseEventData data) {             
                isMove = false;      
        });
        
       
    }


    private void Update()
    {
        if (isMove) {
            ScrollValue();
                   }    
    }


    private void ScrollValue() {
        if (rect.verticalNormalizedPosition <= 0) {
            rect.verticalNormalizedPosition = 1f;
        }

        rect.verticalNormalizedPosition -= 0.05f * Time.deltaTime;
    }

   


   

   
}
