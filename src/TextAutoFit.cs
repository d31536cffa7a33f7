/*
 * Starts a Text at size 40 and nudges it by one point each frame while its RectTransform height
 * delta is above 8 or below -140.
 */
using UnityEngine;
using  UnityEngine.UI;

public class TextAutoFit : MonoBehaviour {
    private Text text;
    private RectTransform rect;

    private void Awake()
    {
        text = GetComponent<Text>();
        rect = GetComponent<RectTransform>();
        text.fontSize = 40;
    }

    private void Update()
    {
        if (rect.sizeDelta.y > 8f) {
            text.fontSize -= 1;
        }
        else if (rect.sizeDelta.y < -140) {
            text.fontSize += 1;
        }
    }


}
