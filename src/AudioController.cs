using System.Collections;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Plays the game's sounds and music through Master Audio: a sound by its AudioName (the sound
/// type of the same name), at a point or after a delay; music as the playlist of that name on
/// MusicCtrl's playlist controller. isMute silences the sounds.
/// </summary>
public class AudioController : MonoSingleton<AudioController>
{
    public static bool isMute;

    public void SoundPlay(AudioName audioName, float volume)
    {
        SoundPlay(audioName.ToString(), volume);
    }

    public void SoundPlay(string audioName, float volume)
    {
        Play(audioName, transform.position, volume);
    }

    public void SoundPlay(AudioName audioName, Vector3 position, float volume)
    {
        Play(audioName.ToString(), position, volume);
    }

    public void SoundPlay(AudioName audioName, float delay, float volume)
    {
        StartCoroutine(PlayLater(audioName.ToString(), delay, volume));
    }

    IEnumerator PlayLater(string audioName, float delay, float volume)
    {
        yield return new WaitForSeconds(delay);
        Play(audioName, transform.position, volume);
    }

    void Play(string audioName, Vector3 position, float volume)
    {
        if (isMute)
        {
            return;
        }
        MasterAudio.PlaySound3DAtVector3AndForget(audioName, position, volume);
    }

    /// <summary>
    /// Music follows the playlist volume MusicCtrl sets; the volume given is the caller's SFX level.
    /// </summary>
    public void BGMPlay(AudioName audioName, float volume = 1f)
    {
        if (MusicCtrl.playlistController != null)
        {
            MusicCtrl.PlaylistPlay(audioName.ToString());
        }
    }
}
