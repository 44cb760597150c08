/*
 * Binds menu settings kept in a ScriptableObject asset, which can be created from the Unity Create
 * menu. Each menu and theme setting type is registered under its own type for injection. The
 * scene-object settings are registered by MenuInstaller instead.
 */
using Zenject;
using UnityEngine;

namespace QuickGolf
{
    [CreateAssetMenu(fileName = "MenuSettingsInstaller", menuName = "Installers/MenuSettingsInstaller")]
    public class MenuSettingsInstaller : ScriptableObjectInstaller<MenuSettingsInstaller>
    {
        /// <summary>
        /// Settings filled in on the asset; they start as null, and the asset's saved values
        /// replace them.
        /// </summary>
        [SerializeField] private MenuHandler.MenuSettings menu = null;
        [SerializeField] private MenuStateTapToStart.Settings stateTapToStart = null;
        [SerializeField] private MenuStateTimerShow.Settings stateTimeShow = null;
        [SerializeField] private MenuStateGameOver.Settings stateGameOver = null;
        [SerializeField] private MenuStateGift.Settings stateGift = null;
        [SerializeField] private MenuStateEarnCoins.Settings stateEarnCoins = null;
        [SerializeField] private MenuStateTheme.Settings stateThemes = null;
        [SerializeField] private UIThemesSpawner.Settings themesSpawner = null;

        /// <summary>
        /// Registers each field as it is, keyed by its type, so any class in the container that
        /// asks for one of these settings types gets the asset's object.
        /// </summary>
        public override void InstallBindings()
        {
            Container.BindInstance(menu);
            Container.BindInstance(stateTapToStart);
            Container.BindInstance(stateTimeShow);
            Container.BindInstance(stateGameOver);
            Container.BindInstance(stateGift);
            Container.BindInstance(stateEarnCoins);
            Container.BindInstance(stateThemes);
            Container.BindInstance(themesSpawner);
        }
    }
}
