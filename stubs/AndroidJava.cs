// Stand-in for Unity's Java bridge on Android. Its one Java object is the game's activity, the
// static "currentActivity" of com.unity3d.player.UnityPlayer, which drives the CSJ and Sigmob ad
// SDKs: it records each call, and answers a rewarded video by a message to the object
// "CSJAdController".
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        /// <summary>
        /// Each call's method and arguments, for tests to read.
        /// </summary>
        public List<(string method, object[] args)> calls = new List<(string, object[])>();

        /// <summary>
        /// The answer to ShowRewardVideoAd: no ad to show, unless a test sets "DoRewardVerify"
        /// (watched to the end) or "DoNotRewardVerify" (closed early).
        /// </summary>
        public string rewardVideoReply = "DoNoRewardVideoAd";

        public void Call(string methodName, params object[] args)
        {
            calls.Add((methodName, args));
            if (methodName == "ShowRewardVideoAd")
            {
                GameObject.Find("CSJAdController").SendMessage(rewardVideoReply);
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static AndroidJavaObject currentActivity = new AndroidJavaObject();

        public AndroidJavaClass(string className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T)(object)currentActivity;
    }
}
