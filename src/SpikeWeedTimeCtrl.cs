/*
 * Runs one global spike cycle. A coroutine waits the configured idle time, announces raised on the
 * static spikeStatusEvt, waits the hold time, then announces lowered, and repeats. Update eases
 * the renderer's "_value" shader float toward 1 when raised and toward 0 when lowered.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// 控制陷阱草事件
/// </summary>
public class SpikeStatusEvent : UnityEvent<bool>
{}
public class SpikeWeedTimeCtrl : MonoBehaviour
{
    private bool status = false;
    /// <summary>
    /// Static, so every trap listens to one shared cycle, and the event outlives any single
    /// controller instance.
    /// </summary>
    public static SpikeStatusEvent spikeStatusEvt = new SpikeStatusEvent();
	public Renderer rend;
	private float value;
	private float targetValue;



    private void Awake()
    {
       
    }


    void Start()
    {
        // Broadcasting false first puts every listening trap in the lowered state before the first
        // timed switch.
        spikeStatusEvt.Invoke(false);
        StartCoroutine(spikeRotine());
    }


    void Update()
    {
		if(targetValue != value)
		{
			value = Mathf.Lerp(value, targetValue, Time.deltaTime * 5);
			// Lerp only approaches the target, so once it is within 0.01 it snaps, and the
			// inequality check above stops further material writes.
			if(Mathf.Abs(value - targetValue) <= 0.01f)
				value = targetValue;

			rend.material.SetFloat("_value", value);
		}
    }
    private void OnDestroy()
    {
    }
    IEnumerator spikeRotine()
    {
        while (true)
        {
            if (status)
            {
                // Config strings are parsed on every pass, so an edited value applies from the
                // next phase; a non-numeric string throws and ends the coroutine.
                yield return new WaitForSeconds(float.Parse(MyInfoData.getSpikeConfigure().holdOnTime));
                spikeStatusEvt.Invoke(false);
                status = false;
				targetValue = 0;
            }
            else
            {
                yield return new WaitForSeconds(float.Parse(MyInfoData.getSpikeConfigure().time));
                spikeStatusEvt.Invoke(true);
                status = true;
				targetValue = 1;
            }
        }
    }

}
