// Stand-in for Unity Ads (an ad service, not rebuilt): it prints the ad it shows and reports the
// result, Finished unless a test sets another.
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
        internal static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId) => Debug.Log("Ads: initialized " + gameId);

        public static void Show(string placementId, ShowOptions showOptions = null)
        {
            Debug.Log("Ads: " + placementId + " shown");
            showOptions?.resultCallback?.Invoke(result);
        }
    }
}
