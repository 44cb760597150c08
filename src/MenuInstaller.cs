/*
 * Zenject scene installer for the menu. It binds the menu state factory, MenuHandler, audio
 * player, theme factory and spawner, and a coroutine host. It then registers the scene-object
 * settings filled in on this component and declares the theme signals. InstallBindings runs the
 * three steps in a fixed order.
 */
using System;
using Zenject;
using UnityEngine;

namespace QuickGolf
{
    public class MenuInstaller : MonoInstaller
    {
        /// <summary>
        /// Inspector-filled references; they must be assigned before InstallBindings, because the
        /// theme factory reads its prefab from them.
        /// </summary>
        [SerializeField] private MenuSettings settings = null;

        public override void InstallBindings()
        {
            InstallMenu();
            InstallSettings();
            InstallSignals();
        }

        private void InstallMenu()
        {
            Container.Bind<MenuStateFactory>().AsSingle();
            // MenuHandler is bound under IInitializable, ITickable and IDisposable so Zenject
            // calls its Initialize, Tick and Dispose, and under its own type for direct injection.
            Container.Bind<IInitializable>().To<MenuHandler>().AsSingle();
            Container.Bind<ITickable>().To<MenuHandler>().AsSingle();
            Container.Bind<IDisposable>().To<MenuHandler>().AsSingle();
            Container.Bind<MenuHandler>().AsSingle();
            Container.Bind<AudioPlayer>().AsSingle();

            // Each Create builds a new copy of the configured theme prefab and returns its UITheme
            // component.
            Container.BindFactory<UITheme, UITheme.Factory>()
                .FromComponentInNewPrefab(settings.themesSpawner.ThemePrefab);
            // Creates a GameObject that carries the AsyncProcessor component, grouped under
            // "CompositionRoot", so plain classes have a MonoBehaviour to run coroutines on.
            Container
                .Bind<AsyncProcessor>()
                .FromNewComponentOnNewGameObject()
                .UnderTransformGroup("CompositionRoot")
                .AsSingle();
            Container.Bind<IInitializable>().To<UIThemesSpawner>().AsSingle();
        }

        private void InstallSettings()
        {
            // Each BindInstance registers the object under its own type, so a class that asks for
            // that settings type gets this object.
            Container.BindInstance(settings.menu);
            Container.BindInstance(settings.stateTapToStart);
            Container.BindInstance(settings.stateGameOver);
            Container.BindInstance(settings.stateRateUs);
            Container.BindInstance(settings.stateGift);
            Container.BindInstance(settings.stateEarnCoins);
            Container.BindInstance(settings.stateThemes);
            Container.BindInstance(settings.stateRevive4Video);
            Container.BindInstance(settings.stateTutorial);
            Container.BindInstance(settings.themesSpawner);
        }

        private void InstallSignals()
        {
            // Declared so the theme buy and select signals can be fired and subscribed to in this
            // container.
            Container.DeclareSignal<SignalThemeBuy>();
            Container.DeclareSignal<SignalThemeSelect>();
        }

        /// <summary>
        /// Serializable holder of scene references for each menu state, shown in this installer's
        /// inspector.
        /// </summary>
        [Serializable]
        public class MenuSettings
        {
            public GameObject MenuEvent;
            public MenuHandler.SceneObjSettings menu;
            public MenuStateTapToStart.SceneSettings stateTapToStart;
            public MenuStateGameOver.SceneObjSettings stateGameOver;
            public MenuStateRateUs.SceneObjSettings stateRateUs;
            public MenuStateGift.SceneObjSettings stateGift;
            public MenuStateEarnCoins.SceneObjSettings stateEarnCoins;
            public MenuStateTheme.SceneObjSettings stateThemes;
            public MenuStateReviveForVideo.SceneObjSettings stateRevive4Video;
            public MenuStateTutorial.SceneObjSettings stateTutorial;
            public UIThemesSpawner.SceneObjSettings themesSpawner;
        }
    }
}
