/*
 * Scene installer that registers the game's services and state factories with Zenject and binds
 * the scene-object settings serialized on this component. Services are bound AsSingle under
 * IInitializable, ITickable or IDisposable as well as their own type, so Zenject calls Initialize
 * and Tick on the same instance that other classes receive. Value settings come from
 * QuickGolfSettingsInstaller; this installer supplies scene references.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class QuickGolfInstaller : MonoInstaller
    {
        [SerializeField] private Settings settings;
        #region  Install
        /// <summary>
        /// Zenject resolves objects only after every installer has run, so the order of these two
        /// calls does not affect construction.
        /// </summary>
        public override void InstallBindings()
        {
            InstallQuickGolf();
            InstallSettings();
        }
        private void InstallQuickGolf()
        {
		    Container.Bind<LeaderBoardSettings>().AsSingle();
		    Container.Bind<ShareSettings>().AsSingle();

            // With AsSingle, each interface binding and the concrete binding of the same type
            // share one instance.
            Container.Bind<IInitializable>().To<CameraRatioMaker>().AsSingle();
            Container.Bind<CameraRatioMaker>().AsSingle();

		    Container.Bind<IInitializable>().To<GameController>().AsSingle();
		    Container.Bind<ITickable>().To<GameController>().AsSingle();
            Container.Bind<GameController>().AsSingle();

		    Container.Bind<IInitializable>().To<Ball>().AsSingle();
            Container.Bind<ITickable>().To<Ball>().AsSingle();
            Container.Bind<Ball>().AsSingle();
            
            // BindFactory lets each state factory create a fresh state object on every call
            // instead of reusing a shared one.
            Container.Bind<BallStateFactory>().AsSingle();
            Container.BindFactory<BallStateStart, BallStateStart.Factory>();
            Container.BindFactory<BallStatePunched, BallStatePunched.Factory>();
            Container.BindFactory<BallStateDead, BallStateDead.Factory>();
            Container.BindFactory<BallStateNone, BallStateNone.Factory>();

		    Container.Bind<IInitializable>().To<PunchCursor>().AsSingle();
            Container.Bind<ITickable>().To<PunchCursor>().AsSingle();
            Container.Bind<PunchCursor>().AsSingle();

		    Container.Bind<PunchStateFactory>().AsSingle();
		    Container.BindFactory<PunchStatePower, PunchStatePower.Factory>();
		    Container.BindFactory<PunchStateRotate, PunchStateRotate.Factory>();
		    Container.BindFactory<PunchStateNotShown, PunchStateNotShown.Factory>();

		    Container.Bind<IInitializable>().To<LevelsManager>().AsSingle();
		    Container.Bind<ITickable>().To<LevelsManager>().AsSingle();
		    Container.Bind<LevelsManager>().AsSingle();

            Container.Bind<IInitializable>().To<ThemesController>().AsSingle();
            Container.Bind<ITickable>().To<ThemesController>().AsSingle();
            // Of the services here, only ThemesController is also bound to IDisposable, so Zenject
            // calls its Dispose when the context is torn down.
            Container.Bind<System.IDisposable>().To<ThemesController>().AsSingle();
            Container.Bind<ThemesController>().AsSingle();

            Container.Bind<IInitializable>().To<CameraCtrl>().AsSingle();
            Container.Bind<ITickable>().To<CameraCtrl>().AsSingle();
            Container.Bind<CameraCtrl>().AsSingle();


        }
        private void InstallSettings()
        {
            // Each nested settings object is bound by its own type, so a constructor asking for,
            // say, Ball.SceneObjSettings receives it.
            Container.BindInstance(settings.ball.ballSettings);
            Container.BindInstance(settings.ball.stateDead);
            Container.BindInstance(settings.ball.statePunched);

            Container.BindInstance(settings.punchCursor);

            Container.BindInstance(settings.themeData);

            Container.BindInstance(settings.levels);

            Container.BindInstance(settings.camera);
            Container.BindInstance(settings.cameraRation);
        }

        #endregion
        /// <summary>
        /// Inspector grouping of scene references. The nested BallSettings keeps the ball's objects
        /// and those of two ball states together.
        /// </summary>
        [System.Serializable]
        public class Settings
        {
            public BallSettings ball;
            public PunchCursor.SceneObjSettings punchCursor;
            public ThemesController.SceneObjSettings themeData;
            public LevelsManager.SceneObjSettings levels;
            public CameraCtrl.SceneObjSettings camera;
            public CameraRatioMaker.SceneSettings cameraRation;

            [System.Serializable]
            public class BallSettings
            {
                public Ball.SceneObjSettings ballSettings;
                public BallStateDead.SceneObjSettings stateDead;
                public BallStatePunched.SceneObjSettings statePunched;
            }
        }
    }
}
