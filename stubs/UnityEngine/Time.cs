// Stand-in for the Unity engine: Time, on the game's own clock of 30 frames a second (not the wall clock).
using System;

namespace UnityEngine
{
    public class Time
    {
        /// <summary>Stand-in only: one frame of game time.</summary>
        public const float FrameSeconds = 1f / 30f;

        internal static double s_Time;
        static double s_Unscaled;
        static int s_FrameCount;
        static float s_TimeScale = 1f;

        public static float deltaTime { get { return FrameSeconds * s_TimeScale; } }
        public static float time { get { return (float)s_Time; } }
        public static float realtimeSinceStartup { get { return (float)s_Unscaled; } }
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void BeginFrame() { }

        internal static void EndFrame()
        {
            s_FrameCount++;
            s_Time += (double)FrameSeconds * s_TimeScale;
            s_Unscaled += FrameSeconds;
        }

        internal static void ResetClock()
        {
            s_Time = 0;
            s_Unscaled = 0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }
    }
}
