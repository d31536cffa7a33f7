/*
 * Reports an event to Facebook app events when that SDK is initialized, and always to
 * GameAnalytics as a design event.
 */
using System.Collections.Generic;
using Facebook.Unity;


public static class AnalyticsCtrl
{
    public static void PostEvent(string category, string action, string label)
    {
        if (FB.IsInitialized)
        {
            var tutParams = new Dictionary<string, object>();
            tutParams.Add(action, label); // id include Name
            tutParams.Add("ACTION_EVENT", action);

            FB.LogAppEvent(category, (float?)0, tutParams);
        }


        // Example: ("Level", "Start", "3") yields "Level:Start:3".
        string guid = category + ":" + action + ":" + label;
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent(guid);
    }
}
