// Stand-in for the Unity Ads service (no ads are fetched): an ad stays on show until the player
// ends it with a result through End.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        // The placement on show, or null.
        public static string showing { get; private set; }
        static ShowOptions options;

        public static void Initialize(string gameId) { isInitialized = true; }
        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            showing = placementId;
            options = showOptions;
            Console.WriteLine("ad: " + placementId);
        }

        // The player ends the ad on show.
        public static void End(ShowResult result)
        {
            if (showing == null) return;
            showing = null;
            options.resultCallback(result);
        }

        internal static void Reset() { isInitialized = false; showing = null; }
    }
}
