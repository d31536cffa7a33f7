/*
 * Plays a tap sound when this object's button is clicked or its toggle is switched on. It uses
 * TapAudio's name, or the default button sound, at the SFX volume, and stays silent while the mute
 * detector reports muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAudio : MonoBehaviour {
	[HideInInspector]
	public Button BTN;
	[HideInInspector]
	public Toggle TOG;
	public AudioClip TapAudio;

	// Use this for initialization
	public void Start () {
		BTN = GetComponent<Button>();
		TOG=GetComponent<Toggle>();
		if (BTN)
		{
			BTN.onClick.AddListener(() => PlayAudio());
		}
		if (TOG)
		{
			TOG.onValueChanged.AddListener(
				(va)=> 
					{
						if(va==true)
						{
							PlayAudio();
						}
					}
			);
		}
		
	}

	void PlayAudio()
	{
		if (MonoSingleton<MuteSwitchDetector>.Instance.isMuted)
		{
			return;
		}
		if (TapAudio != null)
		{
			MonoSingleton<AudioController>.Instance.SoundPlay(TapAudio.name, GlobalPersistanceData.Instance.SFXVolume);
		}
		else
		{
			MonoSingleton<AudioController>.Instance.SoundPlay(AudioName.button, GlobalPersistanceData.Instance.SFXVolume);
		}
	}
}
