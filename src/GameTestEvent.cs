/*
 * Global static hooks for game events. Each starts as an empty lambda, so invoking one with no
 * subscribers does nothing instead of throwing; LevelComplete passes a bool.
 */
using System;

namespace QuickGolf
{
    public class GameTestEvent
    {
        public static Action RestartLevel = () => { };
        public static Action RestartNewGame = () => { };

        public static Action GameOver = () => { };
        public static Action GameOverWithGift = () => { };
        public static Action GameOverWithVideo = () => { };
        public static Action OutOfBounds = () => { };
        public static Action OnTimeUp = () => { };

        public static Action<bool> LevelComplete = (bool value) => { };
    }
}
