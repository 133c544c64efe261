// Stand-in for Unity Ads: an ad is always ready, and showing one reports what the viewer did with it,
// Finished unless a test sets nextResult for the next ad. Recorded in Engine.log and printed.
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
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId, ShowOptions showOptions)
        {
            var result = nextResult;
            nextResult = ShowResult.Finished;
            Debug.Log("Advertisement.Show " + placementId + " " + result);
            showOptions.resultCallback(result);
        }
    }
}
