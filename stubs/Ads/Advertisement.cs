// Stand-in for the rewarded-video ad SDK (Unity Ads): always ready; a video is shown and at once
// reported as watched to the end (ShowResult.Finished).
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Ads: rewarded video " + placementId + " watched to the end");
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
