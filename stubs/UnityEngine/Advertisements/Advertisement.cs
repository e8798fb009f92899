// Stand-in for Unity Ads (legacy API): ready once initialized, and a shown ad is watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        private static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            Debug.Log("Unity Ads init " + gameId + (testMode ? " (test mode)" : ""));
            initialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>
        /// Reports Finished through the options' callback (the game shows only once IsReady).
        /// </summary>
        public static void Show(string placementId, ShowOptions options)
        {
            options.resultCallback(ShowResult.Finished);
        }
    }
}
