/*
 * Runs one golf session as a per-frame state machine. Tick reads the mouse and moves between
 * tap-to-start, waiting, playing and game over. Handlers subscribed in Initialize to the static
 * GameEvent and GameTestEvent actions react to level completion, out-of-bounds, time-up, new spots
 * and restarts. It tells the ball, punch cursor, level manager, camera and menu which state to
 * enter, and it keeps the running level score. After a loss, a delayed coroutine picks one
 * follow-up menu: rate-us, revive-for-video, or the game-over menu after a possible interstitial
 * ad.
 */
using ModestTree;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class GameController : IInitializable, ITickable
	{
		#region Variables
		/// <summary>
		/// Last state that the game-over branch has acted on. UpdateGameOver compares it with state
		/// so its bookkeeping runs once per entry into GameOver rather than every frame.
		/// StartingState resets it to Playing.
		/// </summary>
		private GameStates stateCheck;
		private GameStates state = GameStates.WaitingToStart;
        private enum GameStates { TapToStart, WaitingToStart, Playing, GameOver }
        private readonly Settings settings;
        private readonly Ball ball;
        private readonly PunchCursor punchCursor;
        private readonly AsyncProcessor asyncProcessor;
        private readonly CameraCtrl cameraCtrl;
		private readonly LevelsManager levelManager;
        private readonly AudioPlayer auPlayer;
        private readonly LeaderBoardSettings.Settings leaderboard;
        [Inject] private MenuHandler menuHandler;

		/// <summary>
		/// GameOversCount at the last revive offer, or at startup. A revive menu needs a gap of at
		/// least reviveShowEvery game overs from this value.
		/// </summary>
		private int reviveCount;
		/// <summary>
		/// Same idea for interstitial ads: an ad plays only when GameOversCount has moved at least
		/// interAdChance away from this value.
		/// </summary>
		private int interAdCount;
        /// <summary>
        /// Starts at 1 and rises by one per completed level, so it also serves as the current level
        /// number. It is added to TotalPoints on each game over.
        /// </summary>
        public int LevelScore {get; private set;}
        /// <summary>
        /// Set in Initialize. Holds the coin ranges and the ad and rate-us options used after a
        /// loss.
        /// </summary>
        public InitData InitDataObj {get;private set;}
		#endregion

        #region Init
        /// <summary>
        /// Zenject supplies these through constructor injection. menuHandler arrives later through
        /// field injection.
        /// </summary>
        public GameController(
            Settings settings, 
            Ball ball, 
            PunchCursor punchCursor, 
            AsyncProcessor asyncProcessor,
            CameraCtrl cameraCtrl,
			LevelsManager levelManager, 
            AudioPlayer auPlayer, 
            LeaderBoardSettings.Settings leaderboard
        )
        {
            this.settings = settings;
            this.ball = ball;
            this.punchCursor = punchCursor;
            this.asyncProcessor = asyncProcessor;
            this.cameraCtrl = cameraCtrl;
			this.levelManager = levelManager;
            this.auPlayer = auPlayer;
            this.leaderboard = leaderboard;
        }
        public void Initialize()
        {
            LevelScore = 1;
			// Matches stateCheck to the starting state so UpdateGameOver sees no change until a
			// handler sets GameOver.
			stateCheck = state;
            if(leaderboard.DoAuthenticate)
            {
                DebugDevBuild.Log(ExtensionMethods.StrColored("Authenticate LeaderBoards", DebugColors.green));
                LeaderBoardCtrl.Authenticate();
            }
            else
            {
                DebugDevBuild.Log(ExtensionMethods.StrColored("DONT Authenticate LeaderBoards", DebugColors.red));
            }

            InitDataObj = new InitData();
            if(InitDataObj == null)
            {
                Debug.LogError("InitDataObj is null");
            }
            // Coin ranges and the chip-in reward come from InitData and are pushed into the level
            // manager and ball before any level runs.
            levelManager.CoinMin = InitDataObj.levelCoinsMin;
            levelManager.CoinMax = InitDataObj.levelCoinsMax;
            ball.CoinsChipIn = InitDataObj.coinsChipIn;
            if(InitDataObj.Ads.isAdmobEnabled)
            {
                AdsCtrl.GetInstance().InitAdmob(InitDataObj);
            }
            // Both counters start at the stored game-over count, so ad and revive spacing counts
            // only losses from this run. Example: with a stored count of 5 and interAdChance 3,
            // the first interstitial can come at count 8.
            reviveCount = PrefsCenter.GameOversCount;
    		interAdCount = PrefsCenter.GameOversCount;

			// On the very first session sound is switched on, and Sessions is raised twice in
			// total.
			if (PrefsCenter.Sessions == 0)
			{
				PrefsCenter.IsSoundOn = true;
				++PrefsCenter.Sessions;
			}
			++PrefsCenter.Sessions;

			if (settings.UseTapToStart)
			{
				SetUpTapToStart();
			}

			// Real game events and test events are routed to the same handlers, so the test hooks
			// exercise the real paths.
			GameEvent.OnLevelComplete += LevelComplete;
			GameEvent.OnGameOverFromClose += GameOverFromClose;
			GameEvent.OnRestartLevel += RestartLevel;
			GameEvent.OnOutOfBounds += OutOfBounds;
			GameEvent.OnTimeUp += TimeUp;
			GameEvent.OnNewSpot += NewSpot;
			GameEvent.OnRestartGame += RestartGame;

			GameTestEvent.RestartNewGame += RestartGame;
			GameTestEvent.RestartLevel += TestRestartLevel;
			GameTestEvent.GameOver += TestGameOver;
			GameTestEvent.OnTimeUp += TimeUp;
			GameTestEvent.OutOfBounds += OutOfBounds;
			GameTestEvent.GameOverWithGift += GameOverWithGift;
			GameTestEvent.GameOverWithVideo += GameOverWithVideo;
			GameTestEvent.LevelComplete += LevelComplete;
		}
		/// <summary>
		/// R restarts the level with coins reactivated. Space forces an interstitial regardless of
		/// the ad counters. Both checks run every frame before the state switch.
		/// </summary>
		public void Tick()
		{
			if (Input.GetKeyDown(KeyCode.R))
			{
				RestartLevel(true);
			}
			if (Input.GetKeyDown(KeyCode.Space))
			{
				InterstitialAdShowTest();
			}

			switch (state)
			{
				case GameStates.TapToStart:
					UpdateTapToStart();
					break;

				case GameStates.WaitingToStart:
					StartingState();
					break;

				case GameStates.Playing:
					UpdatePlaying();
					break;

				case GameStates.GameOver:
					UpdateGameOver();
					break;

				default:
					Assert.That(false);
					break;
			}
		}
		#endregion

		#region Update
		private void UpdateTapToStart()
		{
			if (Input.GetMouseButtonDown(0))
			{
				state = GameStates.WaitingToStart;
			}
		}
		/// <summary>
		/// Runs for one frame. It readies the ball and cursor and opens the in-game menu, then
		/// replaces that menu with the tutorial until IsTutorialPassed, otherwise with the timer.
		/// It ends by moving to Playing so it does not repeat on the next Tick.
		/// </summary>
		private void StartingState()
		{
			ball.ChangeState(BallStates.Start);
			// Only a hidden cursor is switched to Rotate, so a cursor that is already rotating or
			// powering is left as it is.
			if (punchCursor.CurrentState == PunchStates.NotShown)
			{
				punchCursor.ChangeState(PunchStates.Rotate);
			}
			menuHandler.ChangeState(MenuStates.InGameStart);

			if (!PrefsCenter.IsTutorialPassed)
			{
				menuHandler.ChangeState(MenuStates.Tutorial);
			}
			else
			{
				menuHandler.ChangeState(MenuStates.InGameTimer);
			}
			state = GameStates.Playing;
			stateCheck = state;
		}
		/// <summary>
		/// A press starts power only while the cursor rotates, and a release punches only while it
		/// powers, so a click that began in another cursor state does not punch.
		/// </summary>
		private void UpdatePlaying()
		{
			// On Mouse down Start Power on Punch
			if (punchCursor.CurrentState == PunchStates.Rotate && Input.GetMouseButtonDown(0))
			{
				punchCursor.ChangeState(PunchStates.Power);
			}
			// Ball Punch on Mouse Up
			if (Input.GetMouseButtonUp(0) && punchCursor.CurrentState == PunchStates.Power)
			{
				punchCursor.ChangeState(PunchStates.NotShown);
				ball.ChangeState(BallStates.Punched);
			}
		}
		private void UpdateGameOver()
		{
			// Handlers only set state to GameOver. The counters and the ball and cursor shutdown
			// happen here on the next Tick, exactly once per entry.
			if (state != stateCheck)
			{
				PrefsCenter.GameOversCount++;
                PrefsCenter.TotalPoints += LevelScore;
				ball.ChangeState(BallStates.Dead);
				punchCursor.ChangeState(PunchStates.NotShown);
				stateCheck = state;
			}
		}
		#endregion

		#region TapToStart
		private void SetUpTapToStart()
		{
			ball.SetActive(false);
			menuHandler.ChangeState(MenuStates.TapToStart);
			state = GameStates.TapToStart;
		}
		/// <summary>
		/// isGroundTouch picks the hole-in-one text, otherwise the chip-in text. In level-test mode
		/// the score and level do not advance, but the best-score check still runs. Example:
		/// LevelScore 3 becomes 4, and a stored LvlBestScore of 3 becomes 4.
		/// </summary>
		private void LevelComplete(bool isGroundTouch)
		{
			ball.ChangeState(BallStates.None);
            string holeStateMessage = isGroundTouch ? settings.TextHoleInOne : settings.TextChipIn;

			menuHandler.ChangeState(MenuStates.ShowText, holeStateMessage);
			if (!levelManager.IsLevelTest)
			{
                LevelScore++;
				levelManager.LevelNext();
				// Leaves the text on screen for DurTxtState seconds, then returns to the in-game
				// menu and moves the camera to the new level.
				asyncProcessor.StartCoroutine(WaitAndLevelComplete(settings.DurTxtState));
			}
            if(PrefsCenter.LvlBestScore < LevelScore)
            {
                PrefsCenter.LvlBestScore = LevelScore;
            }
        }
		private IEnumerator WaitAndLevelComplete(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);
			menuHandler.ChangeState(MenuStates.InGameStart);
			cameraCtrl.MoveToCurrentLevel();
		}
        #endregion
		#region  GameOver & Restart
		/// <summary>
		/// Resets the score to level 1 and rebuilds the level set. The camera is snapped there with
		/// SetToCurrentLevel, whereas level completion moves it with MoveToCurrentLevel.
		/// </summary>
		private void RestartGame()
		{
            LevelScore = 1;
			levelManager.RestartNewGame();
			RestartState();
			cameraCtrl.SetToCurrentLevel();
		}
		private void RestartLevel(bool isReActiveCoin)
		{
			levelManager.RestartLevel(levelManager.CurrentLevel, isReActiveCoin);
			RestartState();
		}
		/// <summary>
		/// Sets WaitingToStart so the next Tick runs StartingState, which turns the hidden cursor
		/// back to Rotate and opens the timer or tutorial.
		/// </summary>
		private void RestartState()
		{
			state = GameStates.WaitingToStart;
			ball.ChangeState(BallStates.Start);
			punchCursor.ChangeState(PunchStates.NotShown);
			menuHandler.ChangeState(MenuStates.InGameStart);
		}
		/// <summary>
		/// A close-button game over opens the game-over menu at once, with no text delay. The ad
		/// check here runs before the next Tick raises GameOversCount.
		/// </summary>
		private void GameOverFromClose()
		{
			state = GameStates.GameOver;
			if (settings.IsInterAdWhenBtnClose)
			{
				InterstitialAdShow();
			}

			menuHandler.ChangeState(MenuStates.GameOver, settings.IsBonusesInMenuGameover);
		}
		/// <summary>
		/// Out-of-bounds and time-up take the same path: message and sound now, state GameOver
		/// (counted on the next Tick), and follow-up menus after DurTxtState seconds.
		/// </summary>
		private void OutOfBounds()
		{
			menuHandler.ChangeState(MenuStates.ShowText, settings.TextOutOfBounds);
			
            auPlayer.Play(menuHandler.AudioSource, settings.ClipGameOver);
			state = GameStates.GameOver;

			asyncProcessor.StartCoroutine(WaitAndBeforGameOverMenus(settings.DurTxtState));
		}
		private void TimeUp()
		{
			menuHandler.ChangeState(MenuStates.ShowText, settings.TextTimeIsUp);
			
            auPlayer.Play(menuHandler.AudioSource, settings.ClipGameOver);
			state = GameStates.GameOver;
			
            asyncProcessor.StartCoroutine(WaitAndBeforGameOverMenus(settings.DurTxtState));
		}
		/// <summary>
		/// Opens at most one follow-up menu. Rate-us comes first and only once, because IsRateUs is
		/// stored. Revive-for-video needs the level threshold, Unity ads enabled and ready, and
		/// enough game overs since the last offer. Example: reviveCount 2, reviveShowEvery 3 and a
		/// count of 5 qualify, and reviveCount becomes 5. If neither menu opens, an interstitial
		/// may play and the game-over menu opens with true.
		/// </summary>
		IEnumerator WaitAndBeforGameOverMenus(float waitTime)
		{
			yield return new WaitForSeconds(waitTime);

			bool isMenuStateSelect = false;

			if (PrefsCenter.GameOversCount >= InitDataObj.Rate.showAfter &&
				!PrefsCenter.IsRateUs && !isMenuStateSelect &
				InitDataObj.Rate.isEnabled)
			{
				menuHandler.ChangeState(MenuStates.RateUs);
				PrefsCenter.IsRateUs = true;
				isMenuStateSelect = true;
			}
			if (LevelScore >= InitDataObj.Ads.revivePassedLevel &&
				!isMenuStateSelect && InitDataObj.Ads.isUnityEnabled &&
				Mathf.Abs(PrefsCenter.GameOversCount - reviveCount) >= InitDataObj.Ads.reviveShowEvery&&
				AdsCtrl.GetInstance().IsUnityAdsReady())
			{
				reviveCount = PrefsCenter.GameOversCount;
				menuHandler.ChangeState(MenuStates.Revive4Video);
				isMenuStateSelect = true;
			}

			if (!isMenuStateSelect)
			{
				InterstitialAdShow();
			}

			if (!isMenuStateSelect)
			{
				menuHandler.ChangeState(MenuStates.GameOver, true);
			}
		}
		/// <summary>
		/// Does nothing unless AdMob is enabled. Shows an ad when the game-over count has moved
		/// interAdChance or more since the last ad, then records the new count.
		/// </summary>
		private void InterstitialAdShow()
		{
			if (!InitDataObj.Ads.isAdmobEnabled)
			{
				return;
			}
			if (Mathf.Abs(PrefsCenter.GameOversCount - interAdCount) >= InitDataObj.Ads.interAdChance)
			{
				AdsCtrl.GetInstance().AdmobShowinterstitial();
				interAdCount = PrefsCenter.GameOversCount;
			}
		}
		//TEST
		private void InterstitialAdShowTest()
		{
			Debug.Log(ExtensionMethods.StrColored("InterstitialAdShowTest", DebugColors.lime));
			AdsCtrl.GetInstance().AdmobShowinterstitial();
		} 
		#endregion

		#region IfNoHoleChange
		/// <summary>
		/// Puts the ball back to Start with the cursor rotating and the timer menu, without
		/// touching the game state, score or level.
		/// </summary>
		private void NewSpot()
		{
			ball.ChangeState(BallStates.Start);
			punchCursor.ChangeState(PunchStates.Rotate);
			menuHandler.ChangeState(MenuStates.InGameTimer);
		} 
		#endregion

		#region  OnTestEvent
		private void TestRestartLevel()
		{
			RestartLevel(true);
		}
		/// <summary>
		/// The test game-over hooks open the game-over menu directly and set state afterwards, so
		/// the next Tick still counts the loss.
		/// </summary>
		private void TestGameOver()
		{
			menuHandler.ChangeState(MenuStates.GameOver);
			state = GameStates.GameOver;
		}
		private void GameOverWithGift()
		{
			// Writes GiftCount from the current game-over count before opening the menu with its
			// flag set to true.
			PrefsCenter.GiftCount = PrefsCenter.GameOversCount - 100;
			menuHandler.ChangeState(MenuStates.GameOver, true);
			state = GameStates.GameOver;
		}
		private void GameOverWithVideo()
		{
			PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount - 100;
			menuHandler.ChangeState(MenuStates.GameOver, true);
			state = GameStates.GameOver;
		} 
		#endregion

		#region Settings
		/// <summary>
		/// Inspector-edited values bound by QuickGolfSettingsInstaller and exposed through
		/// read-only properties.
		/// </summary>
		[System.Serializable]
		public class Settings
		{
			[SerializeField] private bool useTapToStart;
			[Tooltip("Gameover sound effect")]
			[SerializeField] private AudioClipHolder clipGameOver;
			[Tooltip("Turn on/off probability of bonus appearance, when player finished game by pressing on BtnClose")]
			[SerializeField] private bool bonusesInMenuGameover;
			[Tooltip("Turn on/off probability of interstitial ad appearance, when player finished game by pressing on BtnClose")]
			[SerializeField] private bool interAdWhenBtnClose;
			[Tooltip("Duration of TxtState animation. e.g., OutOfBounds, TimesIsUp, etc")]
			[SerializeField] private float durTxtState;
			[Space(5)]
			[SerializeField] private string textOutOfBounds;
			[SerializeField] private string textTimeIsUp;
			[Tooltip("Text, which appears, when ball hits flag and touch ground")]
			[SerializeField] private string textHoleInOne;
			[Tooltip("Text, which appears, when ball hits flag without touching ground")]
			[SerializeField] private string textChipIn;

			public bool UseTapToStart           { get { return useTapToStart;          } }
			public AudioClipHolder ClipGameOver { get { return clipGameOver;           } }
			public bool IsBonusesInMenuGameover { get { return bonusesInMenuGameover;  } }
			public bool IsInterAdWhenBtnClose   { get { return interAdWhenBtnClose;    } }
			public float DurTxtState            { get { return durTxtState;            } }
			public string TextOutOfBounds       { get { return textOutOfBounds;        } }
			public string TextTimeIsUp          { get { return textTimeIsUp;           } }
			public string TextHoleInOne         { get { return textHoleInOne;          } }
			public string TextChipIn            { get { return textChipIn;             } }
		}
		#endregion
	}
    
}
