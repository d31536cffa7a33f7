// Analytics stand-in for the GameAnalytics Unity SDK, written from this game's calls: logs each event.
using UnityEngine;

namespace GameAnalyticsSDK
{
    public class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("[analytics] GameAnalytics design: " + eventName);
        }
    }
}
