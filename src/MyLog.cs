/*
 * Logs a message through Debug.LogFormat wrapped in a rich-text color tag picked from LogColor,
 * using blue when no color is given.
 */
using UnityEngine;

/// <summary>
/// 日志
/// </summary>
public class MyLog
{
    public enum LogColor
    {
        red,
        blue,
        yellow

    }


    /// <summary>
    /// 打印
    /// </summary>
    public static void DebugLog(string content,MyLog.LogColor logcolor=MyLog.LogColor.blue)
    {
        string colorStr = string.Empty;
        // Each LogColor member maps to an eight-digit RGBA hex string; any other value falls to
        // default and sets no color.
        switch (logcolor)
        {
            case LogColor.red:
                colorStr = "FF0000FF";

                break;
            case LogColor.blue:

                colorStr = "00FF21FF";
                break;
            case LogColor.yellow:

                colorStr = "FFED00FF";
                break;
            default:
                break;
        }

        Debug.LogFormat("<color=#{0}>{1}</color>",colorStr,content);
     
    }
}
