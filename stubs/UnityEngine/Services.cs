// Stand-ins for Unity's services (UnityEngine.Analytics, UnityEngine.SocialPlatforms and Social):
// analytics log each event with its data; sign-in to the social platform fails and its UI calls
// only log.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Debug.Log("Analytics: " + customEventName + " {" + string.Join(", ", eventData.Select(kv => kv.Key + "=" + kv.Value)) + "}");
            return AnalyticsResult.Ok;
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement { string id { get; set; } }

    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get { return false; } }
            public void Authenticate(Action<bool> callback) { Debug.Log("Social: sign-in failed"); callback(false); }
        }

        class Achievement : IAchievement { public string id { get; set; } }

        public static ILocalUser localUser { get; } = new LocalUser();
        public static IAchievement CreateAchievement() { return new Achievement(); }
        /// <summary>
        /// The list is always empty and the callback runs before this returns.
        /// </summary>
        public static void LoadAchievements(Action<IAchievement[]> callback) { callback(new IAchievement[0]); }
        public static void ShowLeaderboardUI() { Debug.Log("Social: ShowLeaderboardUI"); }
        public static void ShowAchievementsUI() { Debug.Log("Social: ShowAchievementsUI"); }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social: ReportScore " + score + " to " + board);
            // Each report fails, where the real call passes true once the platform accepts the
            // score.
            callback(false);
        }
    }
}
