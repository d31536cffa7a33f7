// Stand-in for the Unity engine: Application, Screen, SystemInfo, Handheld and their enums (runs as the editor on Linux).
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        static NetworkReachability s_Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        static bool s_QuitRequested;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static bool isEditor { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isFocused { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static string unityVersion { get { return "2018.4.0f1"; } }
        public static string identifier { get { return "com.game.tanks"; } }
        public static string bundleIdentifier { get { return identifier; } }
        public static string productName { get { return "Tanks"; } }
        public static string companyName { get { return "Game"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }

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
        public static float dpi { get { return 96f; } }
        public static ScreenOrientation orientation { get; set; }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static void SetResolution(int width, int height, bool fullscreen) { }
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5,
        Landscape = 3
    }

    public sealed class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "linux-editor-device"; } }
        public static string deviceModel { get { return "Linux Editor"; } }
        public static string deviceName { get { return "linux"; } }
        public static string operatingSystem { get { return "Linux"; } }
        public static int systemMemorySize { get { return 4096; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public class Handheld
    {
        public static void Vibrate() { }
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
