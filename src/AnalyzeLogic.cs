/*
 * Reports a category, action and label as a Facebook app event once the Facebook SDK is
 * initialized, using the category as the event name.
 */
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public static class AnalyzeLogic
{
    public static void LogEvent(string category, string action, string label)
    {

    }
    public static void LogEventNew(string category, string action, string label)
    {
        var builder = new EventHitBuilder();
        builder.SetEventCategory(category)
               .SetEventAction(action);
        if (!string.IsNullOrEmpty(label))
        {
            builder.SetEventLabel(label);
        }
        if (FB.IsInitialized)
        {
            var items = new Dictionary<string, object>();
            // The parameters map action to label and "ACTION_EVENT" to action, so an action of
            // "ACTION_EVENT" or null makes Add throw.
            items.Add(action, label);
            items.Add("ACTION_EVENT", action);
            FB.LogAppEvent(category, 0, items);
            Debug.Log("facebook:" + category + " " + action + "  " + label);
        }
    }
}
