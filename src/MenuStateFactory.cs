/*
 * Maps each menu state enum value to its concrete state class and has the Zenject container build
 * it. Constructor dependencies come from the container's bindings, while constructorArgs fill the
 * remaining parameters by type. An enum value with no case ends in a thrown exception.
 */
using ModestTree;
using Zenject;

namespace QuickGolf
{
    public class MenuStateFactory
    {
        readonly DiContainer container;
        public MenuStateFactory(DiContainer container)
        {
            this.container = container;
        }

        /// <summary>
        /// Every call builds a new instance. Extra arguments are matched to constructor parameters
        /// by type: an int given for EarnCoins becomes coinsEarned, and a bool given for GameOver
        /// becomes useBonuses. Parameters with defaults keep them when nothing matches.
        /// </summary>
        public MenuState Create(MenuStates state, params object[] constructorArgs)
        {
            switch (state)
            {
                case MenuStates.TapToStart:
                    return this.container.Instantiate<MenuStateTapToStart>(constructorArgs);

                case MenuStates.InGameStart:
                    return this.container.Instantiate<MenuStateStart>(constructorArgs);

                case MenuStates.InGameTimer:
                    return this.container.Instantiate<MenuStateTimerShow>(constructorArgs);

                case MenuStates.GameOver:
                    return this.container.Instantiate<MenuStateGameOver>(constructorArgs);

                case MenuStates.ShowText:
                    return this.container.Instantiate<MenuStateShowText>(constructorArgs);

                case MenuStates.RateUs:
                    return this.container.Instantiate<MenuStateRateUs>(constructorArgs);

                case MenuStates.Gift:
                    return this.container.Instantiate<MenuStateGift>(constructorArgs);

                case MenuStates.ThemeShow:
                    return this.container.Instantiate<MenuStateTheme>(constructorArgs);

                case MenuStates.Revive4Video:
                    return this.container.Instantiate<MenuStateReviveForVideo>(constructorArgs);

                case MenuStates.EarnCoins:
                    return this.container.Instantiate<MenuStateEarnCoins>(constructorArgs);

                case MenuStates.Tutorial:
                    return this.container.Instantiate<MenuStateTutorial>(constructorArgs);
            }

            throw Assert.CreateException();
        }
    }
}
