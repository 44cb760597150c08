// Stand-in for the rewarded-video ad SDK's (Unity Ads') show result.
namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }
}
