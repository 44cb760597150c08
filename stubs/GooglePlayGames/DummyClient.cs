// Stand-in for the Google Play Games plug-in's editor client: never signs in, does nothing.
using System;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback)
        {
            callback(false);
        }

        public bool IsAuthenticated()
        {
            return false;
        }

        public void SubmitScore(string leaderboardId, long score) { }

        public void ShowLeaderboardUI(string leaderboardId) { }

        public void UnlockAchievement(string achievementId) { }

        public void ShowAchievementsUI() { }
    }
}
