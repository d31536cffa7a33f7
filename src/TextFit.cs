/*
 * Nudges the font size each frame the same way as TextAutoFit, and shows or hides the object when
 * GameEvent.evtUpSkillShow fires with true or false.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TextFit : MonoBehaviour
{
    private Text text;
    private RectTransform rect;

    private void Awake()
    {
        text = GetComponent<Text>();
        rect = GetComponent<RectTransform>();
        text.fontSize = 40;

        // The listener is removed only in OnDestroy, so it stays while the object is inactive and
        // can show it again. Resizing pauses meanwhile because Update does not run.
        GameEvent.evtUpSkillShow.AddListener(EventUpSkillShow);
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

    private void EventUpSkillShow(bool bl)
    {
        if (bl) {
            Show();
        }
        else {
            Hide();
        }
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Show()
    {
        gameObject.SetActive(true);
    }

    private void OnDestroy()
    {
        GameEvent.evtUpSkillShow.RemoveListener(EventUpSkillShow);
    }
}
