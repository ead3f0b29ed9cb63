// Stands in for Unity Ads (UnityEngine.Advertisements): no ad network here; once initialised a test ad is ready and plays through at once.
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
        static bool initialized;

        static Advertisement()
        {
            Host.Cleared += () => { initialized = false; };
        }

        public static void Initialize(string gameId, bool testMode) { initialized = true; }

        public static bool IsReady() { return initialized; }

        public static void Show(string placement, ShowOptions options)
        {
            if (initialized) options?.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
