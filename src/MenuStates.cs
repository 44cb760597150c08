/*
 * Every menu screen state that MenuHandler.ChangeState can switch to.
 */
namespace QuickGolf
{
    public enum MenuStates
    {
        TapToStart,
        InGameStart,
        InGameTimer,
        GameOver,
        ShowText,
        RateUs,
        Gift,
        ThemeShow,
        Revive4Video,
        EarnCoins,
        Tutorial
    }
}
