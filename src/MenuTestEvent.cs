/*
 * Static hooks for menu, shop and tutorial events. Each is preset to an empty lambda, so callers
 * can invoke it before anyone subscribes; ShowText carries a message and EarnCoins an amount.
 */
using System;

namespace QuickGolf
{
    public class MenuTestEvent
    {
        public static Action InGameStart = () => { };
        public static Action InGameTimer = () => { };
        public static Action GameOver = () => { };

        public static Action<string> ShowText = (string message) => { };

        #region Shop_tests
        public static Action RateUs = () => { };
        public static Action Gift = () => { };
        public static Action<int> EarnCoins = (int value) => { };

        public static Action ThemeShow = () => { };

        public static Action RewardedVideo = () => { };
        #endregion

        public static Action Tutorial = () => { };
    }
}
