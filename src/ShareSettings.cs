/*
 * Holds share-message text and per-platform store links set in the inspector. ShareSettings keeps
 * the Settings passed to its constructor.
 */
using System;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class ShareSettings
    {
        private readonly Settings settings;

        public ShareSettings(Settings settings)
        {
            this.settings = settings;
        }

        [Serializable]
        public class Settings
        {
            [SerializeField]
            private string reachLevel;

            [SerializeField]
            private string hashTagGame;

            [SerializeField]
            private string question;

            [Tooltip("Link on store of your Android game")]
            [SerializeField]
            private string urlAndroid;

            [Tooltip("Link on store of your IOS game")]
            [SerializeField]
            private string urlIOS;

            public string GameUrl
            {
                get
                {
                    // IPhonePlayer gets urlIOS, and every other platform gets urlAndroid.
                    return Application.platform == RuntimePlatform.IPhonePlayer ? urlIOS : urlAndroid;
                }
            }

            public string GetMessage(int level)
            {
                // Joins four parts with single spaces in a fixed order: reachLevel, the number,
                // hashTagGame, question. For example, level 12 puts "12" second. An empty part
                // still leaves its surrounding spaces.
                return string.Format("{0} {1} {2} {3}", reachLevel, level.ToString(), hashTagGame, question);
            }
        }
    }
}
