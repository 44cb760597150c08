using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Logs only in development builds.
    /// </summary>
    public static class DebugDevBuild
    {
        public static void Log(object message)
        {
            if (Debug.isDebugBuild) {
                Debug.Log(message);
            }
        }
    }
}
