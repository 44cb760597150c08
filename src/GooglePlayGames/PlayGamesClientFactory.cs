/*
 * Picks the Play Games client at startup. In the Unity editor it returns a DummyClient and ignores
 * the configuration. Otherwise it returns a NativeClient built from the configuration and a new
 * AndroidClient.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;
    using UnityEngine;

    internal class PlayGamesClientFactory
    {
        internal static IPlayGamesClient GetPlatformPlayGamesClient(
            PlayGamesClientConfiguration config)
        {
            if (Application.isEditor) {
                Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                return new DummyClient();
            } else {
                Logger.d("Creating Android IPlayGamesClient Client");
                return new GooglePlayGames.Native.NativeClient(config, new GooglePlayGames.Android.AndroidClient());

            }

        }
    }
}
