// Stands in for Unity Ads (namespace UnityEngine.Advertisements): a placement is ready and its
// ad plays to the end (Finished); while Advertisement.FailAds is set (host-settable) no placement
// is ready and a show fails.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Host setting: when true, no ad is ready and shows fail.</summary>
        public static bool FailAds { get; set; }

        public static bool IsReady(string placementId)
        {
            return !FailAds;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            ShowResult result = FailAds ? ShowResult.Failed : ShowResult.Finished;
            Debug.Log("[UnityAds] " + placementId + ": " + result);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
