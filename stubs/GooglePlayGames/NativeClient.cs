// Stand-in for the Google Play Games plug-in's device client: signs in at once (no servers) and
// prints each score, achievement unlock and UI request it is handed, one line each.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames.Native
{
    public class NativeClient : IPlayGamesClient
    {
        private bool authenticated;

        public NativeClient(PlayGamesClientConfiguration config, GooglePlayGames.Android.AndroidClient androidClient) { }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("PlayGames: signed in");
            callback(true);
        }

        public bool IsAuthenticated()
        {
            return authenticated;
        }

        public void SubmitScore(string leaderboardId, long score)
        {
            Debug.Log("PlayGames: score " + score + " -> " + leaderboardId);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            Debug.Log(leaderboardId == null ? "PlayGames: show leaderboards" : "PlayGames: show leaderboard " + leaderboardId);
        }

        public void UnlockAchievement(string achievementId)
        {
            Debug.Log("PlayGames: unlock achievement " + achievementId);
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("PlayGames: show achievements");
        }
    }
}
