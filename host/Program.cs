// The start: plays the Unity player's part. Loads scene 0, runs the player loop, and reads typed commands
// from standard input, one a line, until `quit`, the end of input, or Application.Quit.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            GameHost.Start(null);
            string line;
            while (!Application.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                if (line.Trim() == "quit") break;
                GameHost.Command(line, Console.Out);
            }
            GameHost.Stop();
            Console.Out.Flush();
            return 0;
        }
    }

    /// <summary>The host as a library, for in-process tests.</summary>
    public static class GameHost
    {
        /// <summary>Frames run after loading scene 0, so that its Start methods have run.</summary>
        public const int BootFrames = 5;

        static bool s_Launched;

        /// <summary>Resets the player loop, sets the save folder (null: GAME_SAVE_DIR, else ./save), loads scene 0 and runs the boot frames.</summary>
        public static void Start(string saveDir)
        {
            PlayerLoopRunner.Reset();
            if (s_Launched) Relaunch.ResetGameStatics();
            s_Launched = true;
            if (saveDir != null) Environment.SetEnvironmentVariable("GAME_SAVE_DIR", Path.GetFullPath(saveDir));
            Directory.CreateDirectory(Application.persistentDataPath);
            SceneManager.SceneNames = Scenes.Names;
            SceneManager.SceneBuilder = Scenes.Build;
            Resources.PrefabFactory = Prefabs.Build;
            SceneManager.LoadNow(0);
            Frames(BootFrames);
        }

        /// <summary>Runs n frames (stops early once the game called Application.Quit).</summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n && !Application.QuitRequested; i++) PlayerLoopRunner.Frame();
        }

        /// <summary>Sends OnApplicationQuit to the scripts, then destroys every object (OnDisable, OnDestroy), as the player does when it closes.</summary>
        public static void Stop()
        {
            PlayerLoopRunner.SendApplicationMessage("OnApplicationQuit", null);
            PlayerLoopRunner.Reset();
        }

        /// <summary>Runs one typed command line; answers and errors go to output.</summary>
        public static void Command(string line, TextWriter output)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            int sp = line.IndexOf(' ');
            string verb = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (verb)
            {
                case "frames":
                    {
                        int n;
                        if (!int.TryParse(rest, out n) || n < 0) { output.WriteLine("error: frames needs a count"); return; }
                        Frames(n);
                        return;
                    }
                case "key":
                case "keydown":
                case "keyup":
                    {
                        KeyCode key;
                        if (!Enum.TryParse(rest, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
                        {
                            output.WriteLine("error: unknown key '" + rest + "'");
                            return;
                        }
                        if (verb == "key")
                        {
                            Input.PressKey(key);
                            Frames(1);
                        }
                        else if (verb == "keydown") Input.HoldKey(key);
                        else Input.ReleaseKey(key);
                        return;
                    }
                case "quit":
                    Application.Quit();
                    return;
            }
            if (UiCommands.Handle(verb, rest, output)) return;
            if (DeviceCommands.Handle(verb, rest, output)) return;
            output.WriteLine("error: unknown command '" + verb + "'");
        }
    }
}
