// Stand-in for the Unity engine: Application, Screen and their enums (runs as the editor on Linux).
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        static bool s_QuitRequested;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static string identifier { get { return "com.game.tanks"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        /// <summary>Kept and ignored: the loop runs at 30 frames a second of game time.</summary>
        public static int targetFrameRate { get; set; }

        /// <summary>The save folder: GAME_SAVE_DIR, else ./save (created; absolute path).</summary>
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
                if (string.IsNullOrEmpty(dir)) dir = "save";
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>Reachable unless a test sets it otherwise (the setter is the stand-in's own).</summary>
        public static NetworkReachability internetReachability
        {
            get { return s_Reachability; }
            set { s_Reachability = value; }
        }

        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        public static void Quit()
        {
            s_QuitRequested = true;
        }

        /// <summary>Stand-in only: true once the game called Application.Quit; the host ends.</summary>
        public static bool QuitRequested { get { return s_QuitRequested; } }

        internal static void ResetState()
        {
            s_QuitRequested = false;
            s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }

    public sealed class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42,
        Hungarian = 18
    }
}
