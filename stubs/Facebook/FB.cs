// Sign-in stand-in for the Facebook SDK for Unity (Facebook.Unity), written from this game's calls:
// the SDK is never initialised and nobody is logged in; a share posts nothing and completes at the
// next frame as cancelled; an app event is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        bool Cancelled { get; }
    }

    public interface IShareResult : IResult { }

    /// <summary>What a share that posted nothing answers: the user backed out of the dialog.</summary>
    class ShareResult : IShareResult
    {
        public bool Cancelled { get { return true; } }
    }

    public sealed class FB
    {
        static readonly List<Action> pending = new List<Action>();
        static bool hooked;

        /// <summary>FB.Init is never called by the game, so this stays false.</summary>
        public static bool IsInitialized { get { return false; } }

        public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            Debug.Log("[facebook] share " + contentURL + ": nothing posted");
            if (callback == null) return;
            if (!hooked)
            {
                hooked = true;
                EngineLoop.BeforeUpdate += RunPending;
                EngineLoop.Resetting += pending.Clear;
            }
            pending.Add(() => callback(new ShareResult()));
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("[analytics] Facebook event: " + logEvent + " " + valueToSum);
        }

        static void RunPending()
        {
            if (pending.Count == 0) return;
            Action[] now = pending.ToArray();
            pending.Clear();
            foreach (Action call in now) call();
        }
    }

    public static class Utilities
    {
        /// <summary>Seconds since the Unix epoch (1970-01-01) of the given time, as the SDK counts them.</summary>
        public static long TotalSeconds(this DateTime dateTime)
        {
            return (long)(dateTime - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
