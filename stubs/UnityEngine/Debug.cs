// Stand-in for the Unity engine: Debug, writing each log line to standard output.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
        }

        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }

        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                string[] lines = exception.StackTrace.Split('\n');
                for (int i = 0; i < lines.Length && i < 4; i++) where += " <- " + lines[i].Trim();
            }
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + where);
        }

        public static void LogException(Exception exception, Object context) { LogException(exception); }

        [Conditional("UNITY_ASSERTIONS")]
        public static void Assert(bool condition) { }

        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void Break() { }
    }
}
