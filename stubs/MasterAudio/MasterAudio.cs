// Stand-in for Dark Tonic's Master Audio, written from this game's calls: plays nothing, keeps the
// volumes, the mute flag and which sound types and playlist are playing.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        public static float MasterVolumeLevel { get; set; } = 1f;
        public static float PlaylistMasterVolume { get; set; } = 1f;

        internal static bool mixerMuted;
        // Sound type -> how many of it are playing; a fire-and-forget sound plays until stopped.
        internal static readonly Dictionary<string, int> playing = new Dictionary<string, int>();

        public static bool PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition, float volumePercentage = 1f, float? pitch = null)
        {
            int count;
            playing.TryGetValue(sType, out count);
            playing[sType] = count + 1;
            return true;
        }

        public static void StopAllOfSound(string sType)
        {
            playing.Remove(sType);
        }

        public static void MuteEverything()
        {
            mixerMuted = true;
        }

        public static void UnmuteEverything()
        {
            mixerMuted = false;
        }
    }

    public class PlaylistController : MonoBehaviour
    {
        public float PlaylistVolume { get; set; } = 1f;

        internal string currentPlaylist;

        public void StartPlaylist(string playlistName)
        {
            currentPlaylist = playlistName;
        }
    }
}
