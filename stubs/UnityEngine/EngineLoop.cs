// Stand-in for the Unity engine (not Unity's API): the player loop's hooks, by which the other
// parts of the stand-ins (physics, tweens, timers, input devices) join each frame.
using System;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Start of a frame, before any Update: input devices take the frame's state.</summary>
        public static event Action BeforeUpdate;
        /// <summary>After every MonoBehaviour's Update and the coroutines, before LateUpdate: tweens, timers.</summary>
        public static event Action AfterUpdate;
        /// <summary>After LateUpdate: the physics step (triggers and collisions).</summary>
        public static event Action AfterLateUpdate;
        /// <summary>End of the frame, after destroys: per-frame input flags are cleared.</summary>
        public static event Action EndOfFrame;
        /// <summary>PlayerLoopRunner.Reset, after every object is destroyed: stand-ins clear their state for a fresh start.</summary>
        public static event Action Resetting;

        internal static void RaiseBeforeUpdate() { Raise(BeforeUpdate); }
        internal static void RaiseAfterUpdate() { Raise(AfterUpdate); }
        internal static void RaiseAfterLateUpdate() { Raise(AfterLateUpdate); }
        internal static void RaiseEndOfFrame() { Raise(EndOfFrame); }
        internal static void RaiseResetting() { Raise(Resetting); }

        // As in the player, what one callback throws is logged and does not stop the others or the frame.
        static void Raise(Action hooks)
        {
            if (hooks == null) return;
            foreach (Action a in hooks.GetInvocationList())
            {
                try { a(); }
                catch (Exception e) { PlayerLoopRunner.Report(e); }
            }
        }
    }
}
