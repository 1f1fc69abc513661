// Stand-in for Firebase Analytics and Remote Config, analytics and config services: events are
// logged, defaults are kept and read back, and a fetch never succeeds.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventLogin = "login";
        public static void SetAnalyticsCollectionEnabled(bool enabled) { }
        public static void LogEvent(string name) { Debug.Log("Firebase: " + name); }
    }
}

namespace Firebase.RemoteConfig
{
    public enum LastFetchStatus { Success, Failure, Pending }
    public enum FetchFailureReason { Invalid, Throttled, Error }

    public struct ConfigValue
    {
        internal object value;
        public bool BooleanValue { get { return Convert.ToBoolean(value ?? false); } }
        public long LongValue { get { return Convert.ToInt64(value ?? 0L); } }
    }

    public class ConfigInfo
    {
        public LastFetchStatus LastFetchStatus { get; internal set; } = LastFetchStatus.Failure;
        public FetchFailureReason LastFetchFailureReason { get; internal set; } = FetchFailureReason.Error;
        public DateTime FetchTime { get; internal set; }
        public DateTime ThrottledEndTime { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        static readonly Dictionary<string, object> defaults = new Dictionary<string, object>();
        public static ConfigInfo Info { get; } = new ConfigInfo();

        public static void SetDefaults(IDictionary<string, object> values)
        {
            foreach (var kv in values) defaults[kv.Key] = kv.Value;
        }

        public static ConfigValue GetValue(string key)
        {
            defaults.TryGetValue(key, out var v);
            return new ConfigValue { value = v };
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            // Always ends faulted here and reaches no server, unlike Firebase, whose fetch
            // downloads values from the Remote Config service.
            return Task.FromException(new InvalidOperationException("Remote Config is not reachable"));
        }

        /// <summary>
        /// Always false in this stub, so GetValue only ever reads the defaults.
        /// </summary>
        public static bool ActivateFetched() { return false; }
    }
}
