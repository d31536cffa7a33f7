/*
 * Shows a short in-game tip with a matching sound for a numbered event, such as a kill count, for
 * two seconds. Numbers go onto a stack through Push, which starts a coroutine that pops the newest
 * number, picks the localized text and sound, waits, then hides the tip object. The stack is
 * cleared when the game-over event fires. Start must run before Push, since it creates the stack,
 * the wait and the Instance reference.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class SkillTip : MonoBehaviour
{
    Text tipTxt;
    GameObject ani;
    public static SkillTip Instance;
    /// <summary>
    /// Static, so it is shared by every instance; Start replaces it with a new stack each time an
    /// instance starts.
    /// </summary>
    static Stack<int> tipStack;
    /// <summary>
    /// Cached two-second delay, reused by every Pull run instead of allocating a new wait each
    /// time.
    /// </summary>
    WaitForSeconds wait;
    void Start()
    {
        Instance = this;
        wait = new WaitForSeconds(2f);
        tipTxt = transform.Find("ani/tipTxt").GetComponent<Text>();
        ani = transform.Find("ani").gameObject;
        tipStack = new Stack<int>();
        ani.SetActive(false);
        GameEvent.evtGameOver.AddListener(ClearStack);
    }
    /// <summary>
    /// Drops pending tips at game over; a tip already on screen still finishes its wait and hides.
    /// </summary>
    public void ClearStack(GameOverOperationType operate)
    {
        tipStack.Clear();
    }
    /// <summary>
    /// Each push starts its own Pull run, so several quick pushes run several coroutines side by
    /// side, each popping one number.
    /// </summary>
    public void Push(int tipNum)
    {
        tipStack.Push(tipNum);
        StartCoroutine(Pull());  
    }
    int tipNum;
    /// <summary>
    /// Pops the newest number. -1 shows a text with its {0} placeholder removed, 1 to 7 each have
    /// their own text and sound, and any other value uses the last text with the kill8 sound.
    /// </summary>
    IEnumerator Pull()
    {
        if (tipStack.Count > 0)
        {
            ani.gameObject.SetActive(true);  
            tipNum = tipStack.Pop();
            switch (tipNum)
            {
                case -1:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("127").Replace("{0}",string.Empty);
                    break;
                case 1:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("159");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill1, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 2:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("160");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill2, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 3:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("161");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill3, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 4:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("162");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill4, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 5:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("163");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill5, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 6:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("164");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill6, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                case 7:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("165");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill7, GlobalPersistanceData.Instance.SFXVolume);
                    break;
                default:
                    tipTxt.text = MainMenuUICtrl.getContentTxt("166");
                    MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.kill8, GlobalPersistanceData.Instance.SFXVolume);
                    break;
            }
            yield return wait;
            ani.gameObject.SetActive(false);
            Pull();
        }     
    }

    /// <summary>
    /// Unhooks from the game-over event so it no longer calls ClearStack after this object is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        GameEvent.evtGameOver.RemoveListener(ClearStack);
    }
}
