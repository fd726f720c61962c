// Stand-in for the GameAnalytics service: design events are kept in order and printed; nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<string> events = new List<string>();

        public static void NewDesignEvent(string eventName) => Add(eventName);

        public static void NewDesignEvent(string eventName, float eventValue) => Add(eventName + " " + eventValue);

        static void Add(string designEvent)
        {
            events.Add(designEvent);
            Debug.Log("GameAnalytics: " + designEvent);
        }
    }
}
