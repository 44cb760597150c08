/*
 * Holds inspector-edited settings for leaderboards and achievements. Settings carries the
 * authenticate and open-directly flags, a per-platform leaderboard ID and an array of
 * AchievementData. LeaderBoardSettings receives a Settings through its constructor and keeps it in
 * a read-only field. Platform-specific IDs are resolved on each read from Application.platform, so
 * one serialized asset serves both store builds.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class LeaderBoardSettings
    {
        private readonly Settings settings;

        public LeaderBoardSettings(Settings settings)
        {
            this.settings = settings;
        }

        [Serializable]
        public class Settings
        {
            [Tooltip("Do authenticate player in GooglePlauGames/GameCenter?")]
            [SerializeField]
            private bool doAuthenticate;

            [Tooltip("IOS leaderboards ID")]
            [Space(5)]
            [SerializeField]
            private string leaderboardIdIOS;

            [Tooltip("Android leaderboards ID")]
            [SerializeField]
            private string leaderboardIdAndroid;

            [Tooltip("Do open directly leaderboards? If don't - open list of leaderboards(only with one element)")]
            [SerializeField]
            private bool doOpenDirectly = false;

            /// <summary>
            /// The Achievements getter does not consult this flag; the array is returned whatever
            /// UseAchievs holds.
            /// </summary>
            [Tooltip("Do use achievements in the game?")]
            [Space(5)]
            [SerializeField]
            private bool useAchievs = false;

            [Tooltip("Array of achievements data")]
            [SerializeField]
            private AchievementData[] achievements;

            public bool DoAuthenticate
            {
                get
                {
                    return doAuthenticate;
                }
            }

            /// <summary>
            /// Only RuntimePlatform.IPhonePlayer reads the iOS ID. Every other platform, the editor
            /// included, gets the Android ID.
            /// </summary>
            public string LeaderboardID
            {
                get
                {
                    return Application.platform == RuntimePlatform.IPhonePlayer ? leaderboardIdIOS : leaderboardIdAndroid;
                }
            }

            public bool DoOpenDirectly
            {
                get
                {
                    return doOpenDirectly;
                }
            }

            public bool UseAchievs
            {
                get
                {
                    return useAchievs;
                }
            }

            public AchievementData[] Achievements
            {
                get
                {
                    return achievements;
                }
            }
        }
    }

    /// <summary>
    /// One achievement entry, serialized inline in the Settings array. Its ID is chosen per
    /// platform and its int value is kept next to the name.
    /// </summary>
    [Serializable]
    public class AchievementData
    {
        [Tooltip("Name of achievement. Not necessary should be the same as id")]
        [SerializeField]
        private string nameAchievs;

        [Tooltip("ID of IOS achievement")]
        [SerializeField]
        private string idIOS;

        [Tooltip("ID of android achievement")]
        [SerializeField]
        private string idAndroid;

        [Tooltip("Achievement related value")]
        [SerializeField]
        private int value;

        public string NameAchievs
        {
            get
            {
                return nameAchievs;
            }
        }

        /// <summary>
        /// Same rule as LeaderboardID: IPhonePlayer gets idIOS, and any other platform gets
        /// idAndroid.
        /// </summary>
        public string Id
        {
            get
            {
                return Application.platform == RuntimePlatform.IPhonePlayer ? idIOS : idAndroid;
            }
        }

        public int Value
        {
            get
            {
                return value;
            }
        }
    }
}
