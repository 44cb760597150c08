/*
 * Each getter reads PlayerPrefs directly, so there is no cached copy and any write is seen at
 * once; a missing key reads as 0, false or an empty string. No method here calls PlayerPrefs.Save,
 * so writes are kept only when Unity itself saves the prefs, as it does on quit.
 */
using UnityEngine;

namespace QuickGolf
{
    /// <summary>
    /// Saved player values over PlayerPrefs; bools are stored as 0/1.
    /// </summary>
    public static class PrefsCenter
    {
        public static int CoinsCount { get { return PlayerPrefs.GetInt("CoinsCount", 0); } set { PlayerPrefs.SetInt("CoinsCount", value); } }
        public static int GameOversCount { get { return PlayerPrefs.GetInt("GameOversCount", 0); } set { PlayerPrefs.SetInt("GameOversCount", value); } }
        public static int GiftCount { get { return PlayerPrefs.GetInt("GiftCount", 0); } set { PlayerPrefs.SetInt("GiftCount", value); } }
        public static int RewVideoCount { get { return PlayerPrefs.GetInt("RewVideoCount", 0); } set { PlayerPrefs.SetInt("RewVideoCount", value); } }
        public static int LvlBestScore { get { return PlayerPrefs.GetInt("LvlBestScore", 0); } set { PlayerPrefs.SetInt("LvlBestScore", value); } }
        public static int TotalPoints { get { return PlayerPrefs.GetInt("TotalPoints", 0); } set { PlayerPrefs.SetInt("TotalPoints", value); } }
        public static int Sessions { get { return PlayerPrefs.GetInt("Sessions", 0); } set { PlayerPrefs.SetInt("Sessions", value); } }

        /// <summary>
        /// A missing key reads as false, so sound stays off until the player turns it on.
        /// </summary>
        public static bool IsSoundOn { get { return GetBool("IsSoundOn"); } set { SetBool("IsSoundOn", value); } }
        public static bool IsRateUs { get { return GetBool("IsRateUs"); } set { SetBool("IsRateUs", value); } }
        public static bool IsTutorialPassed { get { return GetBool("IsTutorialPassed"); } set { SetBool("IsTutorialPassed", value); } }

        public static string CurrentTheme { get { return PlayerPrefs.GetString("CurrentTheme", string.Empty); } set { PlayerPrefs.SetString("CurrentTheme", value); } }

        /// <summary>
        /// The key is "ThemeUnlocked" plus the name, e.g. a theme named Sea uses ThemeUnlockedSea,
        /// so theme names must stay unique and unchanged.
        /// </summary>
        public static bool IsThemeUnlocked(string themeName)
        {
            return GetBool("ThemeUnlocked" + themeName);
        }

        public static void UnlockTheme(string themeName)
        {
            SetBool("ThemeUnlocked" + themeName, true);
        }

        private static bool GetBool(string key)
        {
            // Only a stored 1 reads as true; any other int, such as 2, reads as false.
            return PlayerPrefs.GetInt(key, 0) == 1;
        }

        private static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }
    }
}
