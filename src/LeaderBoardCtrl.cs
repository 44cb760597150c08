/*
 * Wraps the Google Play Games client for sign-in, leaderboard scores and achievements. The client
 * is created on first use with the default configuration and then reused by every method. Each
 * method other than Authenticate does nothing while the player isn't signed in, so calls made
 * before sign-in are dropped, not queued.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace QuickGolf
{
    public static class LeaderBoardCtrl
    {
        private static IPlayGamesClient client;

        private static IPlayGamesClient Client
        {
            get
            {
                if (client == null)
                    client = PlayGamesClientFactory.GetPlatformPlayGamesClient(PlayGamesClientConfiguration.DefaultConfiguration);
                return client;
            }
        }

        public static void Authenticate()
        {
            Client.Authenticate(success => DebugDevBuild.Log("Authenticated: " + success));
        }

        public static void ReportScore(int score, string leaderboardId)
        {
            if (Client.IsAuthenticated())
                Client.SubmitScore(leaderboardId, score);
        }

        public static void ShowLeaderboard(string leaderboardId, bool openDirectly)
        {
            if (Client.IsAuthenticated())
                Client.ShowLeaderboardUI(openDirectly ? leaderboardId : null);
        }

        public static void ReportAchievements(AchievementData[] achievements)
        {
            if (!Client.IsAuthenticated())
                return;
            foreach (AchievementData achievement in achievements)
            {
                // Every achievement whose threshold is at or below the saved best level score is
                // unlocked on each call, including ones unlocked before.
                if (PrefsCenter.LvlBestScore >= achievement.Value)
                    Client.UnlockAchievement(achievement.Id);
            }
        }

        public static void ShowAchievments()
        {
            if (Client.IsAuthenticated())
                Client.ShowAchievementsUI();
        }
    }
}
