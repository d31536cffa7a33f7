/*
 * Sets this object's draw order once in Start. For UI it forces an overriding Canvas sorting
 * order; otherwise it sets the order on every child Renderer. It can also add a GraphicRaycaster.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDepth : MonoBehaviour
{

    public int order;

    public bool isClick;

    public bool isUI = true;

    void Start()
    {
        if (isUI) {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null) {
                canvas = gameObject.AddComponent<Canvas>();
            }
            
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else {
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            for (int i = 0; i < renderers.Length; i++) {
                renderers[i].sortingOrder = order;
            }
        }
        // A nested overriding Canvas needs its own GraphicRaycaster for its elements to receive
        // clicks.
        if (isClick)
        {
            GraphicRaycaster gr = GetComponent<GraphicRaycaster>();
            if (gr == null)
            {
                gr = gameObject.AddComponent<GraphicRaycaster>();
            }
        }
    }

}
