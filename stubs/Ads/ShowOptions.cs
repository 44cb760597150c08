// Stand-in for the rewarded-video ad SDK's (Unity Ads') show options: the result callback.
using System;

namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }
}
