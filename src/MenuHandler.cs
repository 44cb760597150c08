/*
 * Owns the current menu screen as a MenuState object. ChangeState stops the old screen, builds the
 * new one through MenuStateFactory with any extra arguments, and starts it, while Tick forwards
 * each frame to the screen's Update. GameController and other code drive menus by calling
 * ChangeState, and the screens read scene UI objects and game data through this class's
 * properties. Test events registered in Initialize map straight onto ChangeState and are removed
 * again in Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace QuickGolf
{
	public class MenuHandler: ITickable, IInitializable, IDisposable
	{
		/// <summary>
		/// Current screen object. It is null until the first ChangeState, which is why Tick and
		/// Dispose check it.
		/// </summary>
		private MenuState state;
		/// <summary>
		/// Field-injected, so GameController and MenuHandler can reference each other without a
		/// constructor cycle.
		/// </summary>
		[Inject] private GameController gameCtrl;
		[Inject] private ThemesController themesCtrl;
		private readonly MenuStateFactory stateFactory;
		private readonly MenuSettings settings;
		private readonly SceneObjSettings sceneSettings;
		private List<UITheme> menuThemes = new List<UITheme>();

		/// <summary>
		/// Set before the old screen stops, so during Stop it already names the new menu.
		/// </summary>
		public MenuStates State { get; private set; }
		public GameObject PanelInGame                { get { return sceneSettings.PanelInGame;                 } }
		public List<UITheme> MenuThemes              { get { return menuThemes;                                } }
		public GameObject BackGroundFaded            { get { return sceneSettings.BackGroundFade;              } }
        public GameObject BtnClose                   { get { return sceneSettings.BtnClose;                    } }
        public Text TxtGameState                     { get { return sceneSettings.TxtGameState;                } }
        public Text TxtLevelNumb                     { get { return sceneSettings.TxtLevelNumb;                } }
		public Image Indicator                       { get { return sceneSettings.Indicator;                } }
        public RectTransform Clock                   { get { return sceneSettings.Clock;                       } }
        /// <summary>
        /// These read through GameController. InitDataObj is set in GameController.Initialize, so
        /// reading AdsDataObj or RateDataObj before that throws.
        /// </summary>
        public int LevelScore                        { get { return gameCtrl.LevelScore;                       } }
        public AdsData AdsDataObj                    { get { return gameCtrl.InitDataObj.Ads;                  } }
        public RateData RateDataObj                  { get { return gameCtrl.InitDataObj.Rate;                 } }
        public AsyncProcessor Async { get; private set; }
        public AudioSource AudioSource {get{return sceneSettings.MenuAudioSrc; }}
        public AudioClipHolder Click { get { return settings.Click; } }

		public MenuHandler(
            MenuSettings settings, 
            SceneObjSettings sceneSettings, 
            MenuStateFactory stateFactory,
            AsyncProcessor asyncProcessor
        )
		{

			this.stateFactory = stateFactory;
            this.settings = settings;
            this.sceneSettings = sceneSettings;
            Async = asyncProcessor;
		}

        #region  Init
        public void Initialize()
		{
            // The concatenation yields the text "1", matching GameController's starting
            // LevelScore.
            TxtLevelNumb.text = string.Empty + 1;
            MenuTestEvent.InGameStart += InGameStart;
			MenuTestEvent.InGameTimer += InGameTimer;
			MenuTestEvent.GameOver += GameOver;
			MenuTestEvent.ShowText += ShowText;
			MenuTestEvent.RateUs += RateUs;
			MenuTestEvent.Gift += Gift;
			MenuTestEvent.EarnCoins += EarnCoins;
			MenuTestEvent.ThemeShow += ThemeShow;
			MenuTestEvent.RewardedVideo += RewardedVideo;
			MenuTestEvent.Tutorial += Tutorial;
		}
        public void Tick()
		{
			if (state != null)
				state.Update();
		}
		/// <summary>
		/// Only the current screen gets Dispose. Screens replaced earlier by ChangeState only had
		/// Stop called.
		/// </summary>
		public void Dispose()
		{
			if (state != null)
				state.Dispose();
			MenuTestEvent.InGameStart -= InGameStart;
			MenuTestEvent.InGameTimer -= InGameTimer;
			MenuTestEvent.GameOver -= GameOver;
			MenuTestEvent.ShowText -= ShowText;
			MenuTestEvent.RateUs -= RateUs;
			MenuTestEvent.Gift -= Gift;
			MenuTestEvent.EarnCoins -= EarnCoins;
			MenuTestEvent.ThemeShow -= ThemeShow;
			MenuTestEvent.RewardedVideo -= RewardedVideo;
			MenuTestEvent.Tutorial -= Tutorial;
		}
        #endregion

		#region TestEvent - Temp
		private void Tutorial()
		{
			ChangeState(MenuStates.Tutorial);
		}
		private void RewardedVideo()
		{
			ChangeState(MenuStates.Revive4Video);
		}
		private void InGameTimer()
		{
			ChangeState(MenuStates.InGameTimer);
		}
		private void ThemeShow()
		{
			ChangeState(MenuStates.ThemeShow);
		}
		private void EarnCoins(int value)
		{
			ChangeState(MenuStates.EarnCoins, value);
		}
		private void GameOver()
		{
			ChangeState(MenuStates.GameOver);
		}
		private void InGameStart()
		{
			ChangeState(MenuStates.InGameStart);
		}
		private void ShowText(string message)
		{
			ChangeState(MenuStates.ShowText, message);
		}
		private void Gift()
		{
			ChangeState(MenuStates.Gift);
		}
		private void RateUs()
		{
			ChangeState(MenuStates.RateUs);
		}
		#endregion

		#region change state
		/// <summary>
		/// constructorArgs go unchanged to the factory: a message string for ShowText, an int for
		/// EarnCoins, or a bool for GameOver. Stop runs on the old screen before the new one is
		/// created, and Start runs on the new one immediately.
		/// </summary>
		public void ChangeState( MenuStates state, params object[] constructorArgs)
		{
			State = state;
			if (this.state != null)
				this.state.Stop();

			this.state = stateFactory.Create(state, constructorArgs);

			this.state.Start();
		}
		#endregion

		#region Settings
		/// <summary>
		/// Scene references assigned in the inspector and exposed read-only through MenuHandler's
		/// properties.
		/// </summary>
		[System.Serializable]
		public class SceneObjSettings
		{
			[Space(5)]
			[SerializeField] private AudioSource menuAudioSrc;
			[SerializeField] private GameObject panelInGame;
			[SerializeField] private GameObject backGroundFade;
			[SerializeField] private GameObject btnClose;
			[SerializeField] private Text txtGameState;
			[SerializeField] private Text txtLevel;
			[SerializeField] private RectTransform clock;
			[SerializeField] private Image indicator;
			[SerializeField] private Text txtLevelNumb;

			public AudioSource MenuAudioSrc       { get { return menuAudioSrc;       } }
			public GameObject PanelInGame         { get { return panelInGame;        } }
			public GameObject BackGroundFade      { get { return backGroundFade;     } }
			public GameObject BtnClose            { get { return btnClose;           } }
			public Text TxtGameState              { get { return txtGameState;       } }
			public Text TxtLevel                  { get { return txtLevel;           } }
			public RectTransform Clock            { get { return clock;              } }
			public Image Indicator                { get { return indicator;          } }
			public Text TxtLevelNumb              { get { return txtLevelNumb;       } }
		}
		/// <summary>
		/// Holds the click clip that MenuHandler exposes as Click.
		/// </summary>
		[System.Serializable]
		public class MenuSettings
		{
			[SerializeField] private AudioClipHolder click;

			public AudioClipHolder Click { get { return click; }}
		}
		#endregion
	}
}
