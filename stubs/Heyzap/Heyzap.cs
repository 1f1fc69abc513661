// Stand-in for the Heyzap ads SDK, an ad service: it starts and takes listeners, but no ad is ever
// available and there is no remote data.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public delegate void NetworkCallbackListener(string network, string callback);
        public static void SetNetworkCallbackListener(NetworkCallbackListener listener) { }
        public static void Start(string publisherId, int options) { Debug.Log("Heyzap: started"); }
        public static void SetGdprConsent(bool consent) { }
        public static string GetRemoteData() { return "{}"; }
    }

    public delegate void AdDisplayListener(string state, string tag);

    public static class HZInterstitialAd
    {
        public static void SetDisplayListener(AdDisplayListener listener) { }
        public static bool IsAvailable() { return false; }
        public static void Show() { }
    }

    public static class HZIncentivizedAd
    {
        public static void SetDisplayListener(AdDisplayListener listener) { }
        public static bool IsAvailable() { return false; }
        public static void Show() { }
    }
}
