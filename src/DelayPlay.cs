/*
 * Each time this object is enabled, delayObj is shown 0.85 seconds later, and disabling the object
 * hides delayObj again.
 */
using UnityEngine;

public class DelayPlay : MonoBehaviour
{
    public Transform delayObj;
    private float delayTime = 0.85f;
    void OnEnable()
    {
        Invoke("Show", delayTime);
    }
    void OnDisable()
    {
        delayObj.gameObject.SetActive(false);
    }
    void Show()
    {
        delayObj.gameObject.SetActive(true);
    }

}
