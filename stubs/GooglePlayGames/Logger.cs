// Stand-in for the Google Play Games plug-in's debug logger: prints like Debug.Log.
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string message)
        {
            UnityEngine.Debug.Log(message);
        }
    }
}
