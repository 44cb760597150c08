/*
 * ScriptableObject installer holding the tunable values for gameplay, ball and cursor states,
 * themes, levels, camera, leaderboard and sharing, edited as an asset created from the Create
 * menu. InstallBindings binds each object as an instance of its own type, so constructors such as
 * GameController's receive them by type.
 */
using UnityEngine;
using Zenject;
namespace QuickGolf
{
	[CreateAssetMenu(fileName = "QuickGolfSettingsInstaller", menuName = "Installers/QuickGolfSettingsInstaller")]
	public class QuickGolfSettingsInstaller : ScriptableObjectInstaller<QuickGolfSettingsInstaller>
	{
		[SerializeField] private GameController.Settings gameController;

		[Space(5)]
		[SerializeField] private BallStatePunched.Settings ballStatePunched;
		[SerializeField] private BallStateDead.Settings ballStateDead;

		[Space(5)]
		[SerializeField] private PunchCursor.Settings punchCursor;
		[SerializeField] private PunchStateRotate.Settings punchStateRotate;
		[SerializeField] private PunchStatePower.Settings punchStatePower;

		[Space(5)]
		[SerializeField] private ThemesController.Settings themeData;
		[SerializeField] private LevelsManager.Settings levels;
		[SerializeField] private CameraCtrl.Settings camera;
		[SerializeField] private CameraRatioMaker.Settings cameraRatio;

		[Space(5)]
		[SerializeField] private LeaderBoardSettings.Settings leaderBoard;
		[SerializeField] private ShareSettings.Settings share;
		/// <summary>
		/// Binding is by type, so these value settings use different nested types from
		/// QuickGolfInstaller's scene settings, for example LevelsManager.Settings here versus
		/// LevelsManager.SceneObjSettings there.
		/// </summary>
		public override void InstallBindings()
		{
		    Container.BindInstance(gameController);

		    Container.BindInstance(ballStatePunched);
		    Container.BindInstance(ballStateDead);

		    Container.BindInstance(punchCursor);
		    Container.BindInstance(punchStateRotate);
		    Container.BindInstance(punchStatePower);
		    
		    Container.BindInstance(themeData);
		    Container.BindInstance(levels);
		    Container.BindInstance(camera);
		    Container.BindInstance(cameraRatio);
		    
		    Container.BindInstance(leaderBoard);
		    Container.BindInstance(share);
		}
	}
}
