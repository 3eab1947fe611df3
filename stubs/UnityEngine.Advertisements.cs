/*
 * Stand-in for the Unity Ads service (UnityEngine.Advertisements). No ad is shown: once
 * initialized it is ready, and Show reports the ad as watched to the end through resultCallback.
 */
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
        public static bool isInitialized;
        public static int shown;

        public static void Initialize(string gameId) { isInitialized = true; }
        public static bool IsReady(string placementId) { return isInitialized; }

        public static void Show(string placementId, ShowOptions options)
        {
            shown++;
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
