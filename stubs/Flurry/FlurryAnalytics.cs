// Stand-in for Flurry Analytics (KHD), an analytics service: it logs the session start with the
// app's version and each event with its parameters.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace KHD
{
    public class FlurryAnalytics
    {
        public static FlurryAnalytics Instance { get; } = new FlurryAnalytics();
        string version = "";

        public void SetDebugLogEnabled(bool enabled) { }
        public void SetAppVersion(string appVersion) { version = appVersion; }

        public void StartSession(string iosKey, string androidKey, bool sendErrorsToFlurry)
        {
            Debug.Log("Flurry: session started, version " + version);
        }

        public void LogEventWithParameters(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", parameters.Select(kv => kv.Key + "=" + kv.Value)) + "}");
        }
    }
}
