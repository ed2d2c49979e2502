// Stand-in for the Umeng analytics SDK: records the app key, the channel and each event, for tests
// to read, and logs them.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static string appKey;
        public static string channelId;
        public static List<string> events = new List<string>();

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Analytics.appKey = appKey;
            Analytics.channelId = channelId;
            Debug.Log("analytics: start " + appKey + " " + channelId);
        }

        public static void Event(string eventId)
        {
            events.Add(eventId);
            Debug.Log("analytics: " + eventId);
        }
    }
}
