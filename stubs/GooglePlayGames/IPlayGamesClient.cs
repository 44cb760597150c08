// Stand-in for the Google Play Games plug-in's client interface: only what LeaderBoardCtrl calls.
using System;

namespace GooglePlayGames.BasicApi
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback);
        bool IsAuthenticated();
        void SubmitScore(string leaderboardId, long score);
        // leaderboardId null: the list of leaderboards.
        void ShowLeaderboardUI(string leaderboardId);
        void UnlockAchievement(string achievementId);
        void ShowAchievementsUI();
    }
}
