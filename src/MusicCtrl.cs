/*
 * Keeps one audio controller alive across scenes. The first instance registers itself, survives
 * scene loads and spawns the MasterAudio and playlist prefabs, while any later copy destroys
 * itself in Start. After one frame it sets master and playlist volume from the saved SFX volume
 * and keeps both in step through the volume event. Static helpers start playlists and mute or
 * unmute through the kept instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class MusicCtrl : MonoBehaviour
{
     public static MusicCtrl Instance;
     public GameObject masterAudio;
     public GameObject playListCtrl;

     public static PlaylistController playlistController;

    // Use this for initialization
   IEnumerator Start()
    {
        if (Instance)
        {
            Destroy(gameObject);
            yield break;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Instantiate(masterAudio);
        GameObject go = Instantiate(playListCtrl);
        playlistController = go.GetComponent<PlaylistController>();
        playlistController.PlaylistVolume = 0.3f;
        // As a child of the DontDestroyOnLoad root, the playlist controller persists with it.
        go.transform.parent = transform;

      
        // Waits a frame before setting MasterAudio's static volumes.
        yield return null;

        GlobalPersistanceData.SFXVolumeEvent.AddListener((val) =>
        {
            MasterAudio.MasterVolumeLevel = val;
            MasterAudio.PlaylistMasterVolume = val;
        });

        MasterAudio.MasterVolumeLevel = GlobalPersistanceData.Instance.SFXVolume;
        MasterAudio.PlaylistMasterVolume = GlobalPersistanceData.Instance.SFXVolume;

    }

    /// <summary>
    /// Uses the controller stored in Start, so a call before then throws.
    /// </summary>
    public static void PlaylistPlay(string name)
    {
        playlistController.StartPlaylist(name);
    }
  

    public static void Mute()
    {
        MasterAudio.MuteEverything();
    }
    public static void UnMute()
    {
        Instance.unmute();
    }
    void unmute()
    {
        // Invoke finds the method by name, so renaming _unmute silently stops the unmute.
        Invoke("_unmute", 0.5f);
    }
    void _unmute()
    {
        MasterAudio.UnmuteEverything();
    }
}
