// Stand-in for the Unity engine: Debug, writing each log line to standard output.
using System;

namespace UnityEngine
{
    public class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Unlike Unity's console, which keeps line breaks, a message's breaks become " | ",
            // one output line per entry.
            Console.Out.WriteLine(prefix + text.Replace("\r", "").Replace("\n", " | "));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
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
    }
}
