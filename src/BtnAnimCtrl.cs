/*
 * Uses DOTween to scale the attached UI element to 1.2 times its base scale over 0.2 seconds on
 * press, and back to the base on release. A click does nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class BtnAnimCtrl : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    Button btn;

    RectTransform rect;

    Vector3 localScal;

    private void Awake()
    {
        // The scale at Awake becomes the base that both tweens aim for.
        localScal = transform.localScale;
        btn = GetComponent<Button>();
        rect = GetComponent<RectTransform>();
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (rect)
        {
            PointerClick();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (rect)
        {
            PointerDown();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (rect)
        {
            PointerUp();
        }
    }

    void PointerDown()
    {
        // Running tweens are killed first, so a press cuts off an unfinished release tween.
        rect.DOKill();
        rect.DOScale(localScal * 1.2f, 0.2f);
    }
    void PointerUp()
    {
        rect.DOScale(localScal * 1.0f, 0.2f);
    }
    void PointerClick()
    {

    }
}
