/*
 * Runs the game-over menu. Start fills the score, coin and sound displays, decides whether to show
 * one bonus button (gift or rewarded video) and whether to flag an affordable locked theme. It
 * then starts looping wobble tweens on the chosen buttons and subscribes the button and ad
 * handlers. Stop reverses this: it clears tweens, unsubscribes and restores the button scales that
 * Start recorded. Button handlers switch to another menu state, call leaderboard, share or ad
 * controllers, or toggle the stored sound setting. Bonus spacing carries across sessions through
 * PrefsCenter counters.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

namespace QuickGolf
{
    public class MenuStateGameOver : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("GameOver Panel")]
            GameObject panelGameOver;
            [SerializeField, Tooltip("Gift button")]
            Transform btnGift;
            [SerializeField, Tooltip("Rewarded video button")]
            Transform btnRewVideo;
            [SerializeField, Tooltip("Themes button")]
            Transform btnThemes;
            [SerializeField, Tooltip("Text, which shows best level score")]
            Text txtBestLvlNumb;
            [SerializeField, Tooltip("Text, which shows current achieved level")]
            Text txtLvlAchieve;
            [SerializeField, Tooltip("Text, which shows coins quantity")]
            Text txtCoinsQTY;
            [SerializeField, Tooltip("Image object of sound button")]
            Image iconSound;
            [SerializeField, Tooltip("Sign, when new theme is available for unlocking")]
            GameObject signNewTheme;
            [SerializeField]
            GameObject btnResetAchievs;

            public GameObject PanelGameOver
            {
                get { return this.panelGameOver; }
            }
            public Transform BtnGift
            {
                get { return this.btnGift; }
            }
            public Transform BtnRewVideo
            {
                get { return this.btnRewVideo; }
            }
            public Transform BtnThemes
            {
                get { return btnThemes; }
            }
            public Text TxtBestLvlNumb
            {
                get { return this.txtBestLvlNumb; }
            }
            public Text TxtLvlAchieve
            {
                get { return this.txtLvlAchieve; }
            }
            public Text TxtCoinsQTY
            {
                get { return this.txtCoinsQTY; }
            }
            public Image IconSound
            {
                get { return this.iconSound; }
            }
            public GameObject SignNewTheme
            {
                get { return this.signNewTheme; }
            }
            public GameObject BtnResetAchievs
            {
                get
                {
                    return btnResetAchievs;
                }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Clip of camera shot")]
            AudioClipHolder clipCameraShot;
            [Space(5)]
            [SerializeField, Tooltip("Sprite of sound button, when sound is on")]
            Sprite soundOn;
            [SerializeField, Tooltip("Sprite of sound button, when sound is off")]
            Sprite soundOff;

            [Space(5)]
            [SerializeField, Tooltip("Frequency of how often gift button, is going to show "), Range(1, 15)]
            int giftShowEvery;
            [Space(5)]
            [SerializeField, Tooltip("Link, which is opened after click BtnLike ")]
            string linkToLike;
            [SerializeField, Tooltip("Use BtnResetAchievs button on scene")]
            bool useBtnResetAchiev;

            public AudioClipHolder ClipCameraShot
            {
                get { return clipCameraShot; }
            }
            public int GiftShowEvery
            {
                get { return this.giftShowEvery; }
            }
            public string LinkToLike
            {
                get { return linkToLike; }
            }
            public Sprite SoundOn
            {
                get { return soundOn; }
            }
            public Sprite SoundOff
            {
                get { return soundOff; }
            }
            public bool UseBtnResetAchiev
            {
                get { return useBtnResetAchiev; }
            }
        }

        readonly Settings settings;
        readonly SceneObjSettings scSettings;

        readonly AudioPlayer auPlayer;

        readonly AsyncProcessor asyncProc;

        readonly GameController gameCtrl;
        readonly LeaderBoardSettings.Settings leaderboard;
        readonly ShareSettings.Settings share;

        /// <summary>
        /// The gift and rewarded-video buttons share one pair of sequences, which works because
        /// Start shows at most one of them. The theme button has its own pair so it can animate at
        /// the same time.
        /// </summary>
        readonly Sequence seqBonusAngles = DOTween.Sequence();
        readonly Sequence seqBonusScale = DOTween.Sequence();
        readonly Sequence seqThemeAngles = DOTween.Sequence();
        readonly Sequence seqThemeScale = DOTween.Sequence();

        /// <summary>
        /// Scales read at each Start before any tween runs. Stop writes them back so the pulse
        /// animation does not leave the buttons enlarged.
        /// </summary>
        Vector3 initBtnGiftScale;
        Vector3 initBtnRewVideoScale;
        Vector3 initBtnThemeScale;

        /// <summary>
        /// Set from the optional constructor argument. It is false unless the creator passes true,
        /// as the rate-us state does.
        /// </summary>
        bool useBonuses;
        int giftCount;
        string rewardedVideoZone;

        public MenuStateGameOver(Settings settings, SceneObjSettings scSettings, MenuHandler menuHandler, AudioPlayer auPlayer,
            AsyncProcessor asyncProc, GameController gameCtrl, LeaderBoardSettings.Settings leaderboard, ShareSettings.Settings share,
            bool useBonuses = false): base(menuHandler)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;
            this.asyncProc = asyncProc;

            this.useBonuses = useBonuses;

            this.gameCtrl = gameCtrl;
            this.leaderboard = leaderboard;
            this.share = share;
        }

        public override void Start()
        {
            // Touched only when the reference exists, the app runs on iPhone and the setting is
            // on. Elsewhere the button keeps whatever active state the scene gave it.
            if(this.scSettings.BtnResetAchievs != null && Application.platform == RuntimePlatform.IPhonePlayer && settings.UseBtnResetAchiev)
            {
                this.scSettings.BtnResetAchievs.SetActive(Debug.isDebugBuild);
            }

            this.initBtnGiftScale = scSettings.BtnGift.localScale;
            this.initBtnRewVideoScale = scSettings.BtnRewVideo.localScale;
            this.initBtnThemeScale = scSettings.BtnThemes.localScale;

            // Both bonus buttons start hidden and are enabled below only when their counters allow
            // it.
            this.scSettings.BtnRewVideo.gameObject.SetActive(false);
            this.scSettings.BtnGift.gameObject.SetActive(false);

            this.scSettings.SignNewTheme.SetActive(false);

            this.scSettings.BtnThemes.localEulerAngles = Vector3.zero;

            this.scSettings.PanelGameOver.SetActive(true);
            this.menuHandler.BackGroundFaded.SetActive(true);

            this.scSettings.TxtBestLvlNumb.text = string.Empty + PrefsCenter.LvlBestScore;
            this.scSettings.TxtCoinsQTY.text = string.Empty + PrefsCenter.CoinsCount;
            this.scSettings.TxtLvlAchieve.text = "LEVEL " + this.menuHandler.LevelScore;

            scSettings.IconSound.sprite = PrefsCenter.IsSoundOn ? settings.SoundOn : settings.SoundOff;

            // Ensures at most one bonus button appears per game over. The gift is checked first
            // and takes precedence over the video.
            bool isShowBonus = false;

            if (useBonuses)
            {
                // Example: with 12 game overs, GiftCount 7 and GiftShowEvery 5, the distance is 5,
                // so the gift shows and GiftCount becomes 12. The next gift then needs 17 game
                // overs. Mathf.Abs makes the test work whichever counter is larger.
                if (Mathf.Abs(PrefsCenter.GameOversCount - PrefsCenter.GiftCount) >= this.settings.GiftShowEvery && !isShowBonus)
                {
                    isShowBonus = true;

                    this.scSettings.BtnGift.gameObject.SetActive(true);
                    BtnsAnimation(scSettings.BtnGift, this.initBtnGiftScale, 1.2f, seqBonusAngles, seqBonusScale);
                    PrefsCenter.GiftCount = PrefsCenter.GameOversCount;
                }

                // Same spacing rule using the ads config frequency, but only when no gift was
                // shown and the ad controller reports Unity Ads ready. RewVideoCount is updated
                // only when the button is actually shown.
                if (Mathf.Abs(PrefsCenter.GameOversCount - PrefsCenter.RewVideoCount) >= this.menuHandler.AdsDataObj.coinsRewFrequency && !isShowBonus && AdsCtrl.GetInstance().IsUnityAdsReady())
                {
                    isShowBonus = true;

                    PrefsCenter.RewVideoCount = PrefsCenter.GameOversCount;
                    this.scSettings.BtnRewVideo.gameObject.SetActive(true);
                    BtnsAnimation(scSettings.BtnRewVideo, this.initBtnRewVideoScale, 1.2f, seqBonusAngles, seqBonusScale);
                }
            }

            // The first locked theme the player can afford turns on the new-theme sign and starts
            // the theme button animation. The break stops tweens from being appended once per
            // affordable theme.
            foreach (UITheme theme in this.menuHandler.MenuThemes)
            {
                if (!theme.IsThemeUnlock && theme.CanAfford)
                {
                    this.scSettings.SignNewTheme.SetActive(true);

                    BtnsAnimation(scSettings.BtnThemes, this.initBtnThemeScale, 1.05f, seqThemeAngles, seqThemeScale);
                    break;
                }
            }

            // Each subscription here has a matching removal in Stop, so a stopped instance no
            // longer reacts to these buttons.
            MenuEventGameOver.OnBtnThemesShow += ClickBtnThemesShow;
            MenuEventGameOver.OnBtnLike += ClickBtnLike;
            MenuEventGameOver.OnBtnGift += ClickBtnGift;
            MenuEventGameOver.OnBtnSound += BtnSound;
            MenuEventGameOver.OnBtnRewVideo4Coins += RewardedVideoWatch;
            MenuEventGameOver.OnBtnRestart += ClickBtnRestart;
            MenuEventGameOver.OnBtnLeadeBoards += ClickBtnLeaderBords;
            MenuEventGameOver.OnBtnShare += ClickBtnShare;
            MenuEventGameOver.OnBtnResetAchievs += ClickResetAchievs;
            MenuEventGameOver.OnBtnAchievsShow += ClickBtnAchievsShow;

            // Here the video-finished callback grants coins. The revive state subscribes its own
            // handler, and each state removes its handler on Stop so only the running one
            // responds.
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Update()
        {

        }

        public override void Stop()
        {
            // Kills every running DOTween tween, not just this state's, so the endless button
            // loops stop before the scales are restored below. If the tweens were still running,
            // they would overwrite the restored scales.
            DG.Tweening.DOTween.Clear(false);

            MenuEventGameOver.OnBtnThemesShow -= ClickBtnThemesShow;
            MenuEventGameOver.OnBtnLike -= ClickBtnLike;
            MenuEventGameOver.OnBtnGift -= ClickBtnGift;
            MenuEventGameOver.OnBtnSound -= BtnSound;
            MenuEventGameOver.OnBtnRewVideo4Coins -= RewardedVideoWatch;
            MenuEventGameOver.OnBtnRestart -= ClickBtnRestart;
            MenuEventGameOver.OnBtnLeadeBoards -= ClickBtnLeaderBords;
            MenuEventGameOver.OnBtnShare -= ClickBtnShare;
            MenuEventGameOver.OnBtnResetAchievs -= ClickResetAchievs;
            MenuEventGameOver.OnBtnAchievsShow -= ClickBtnAchievsShow;

            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;

            scSettings.BtnGift.localScale = initBtnGiftScale;
            scSettings.BtnRewVideo.localScale = initBtnRewVideoScale;
            scSettings.BtnThemes.localScale = initBtnThemeScale;

            this.menuHandler.BackGroundFaded.SetActive(false);
            this.scSettings.PanelGameOver.SetActive(false);
        }

        void BtnsAnimation(Transform trans, Vector3 initScale, float scaler, Sequence seqAngles, Sequence seqScale)
        {
            // The button is first tilted to -24 degrees on Z, then swings to +24 and back.
            int angleZ = -24;
            trans.SetAngleZ(angleZ);

            Vector3 angleRight = new Vector3(trans.localRotation.x, trans.localRotation.y, -angleZ);
            Vector3 angleLeft = new Vector3(trans.localRotation.x, trans.localRotation.y, angleZ);

            // Only X and Y are scaled, e.g. initScale (1, 1, 1) with scaler 1.2 gives (1.2, 1.2,
            // 1).
            Vector3 scaleMax = new Vector3(initScale.x * scaler, initScale.y * scaler, initScale.z);
            Vector3 scaleDefault = new Vector3(initScale.x, initScale.y, initScale.z);
            float animTime = 1.1f;

            seqAngles.Append(trans.DOLocalRotate(angleRight, animTime));
            seqAngles.Append(trans.DOLocalRotate(angleLeft, animTime));
            // SetLoops(-1) repeats forever, each loop taking 2.2 seconds (two 1.1 s steps). Only
            // DOTween.Clear in Stop ends it.
            seqAngles.SetLoops(-1);

            seqScale.Append(trans.DOScale(scaleMax, animTime));
            seqScale.Append(trans.DOScale(scaleDefault, animTime));
            seqScale.SetLoops(-1);
        }

        void RewardedVideoWatch()
        {
            this.auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);

            AdsCtrl.GetInstance().RewardedVideo();
        }

        void RewVideoFinished()
        {
            // Random reward within the ads config range, handed to the earn-coins state as its
            // coinsEarned constructor argument.
            int rndCoins = Tools.RandomInt(this.menuHandler.AdsDataObj.minCoins, this.menuHandler.AdsDataObj.maxCoins);

            //create earned coins for video
            this.menuHandler.ChangeState(MenuStates.EarnCoins, rndCoins);
        }

        void ClickBtnThemesShow()
        {
            auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);

            this.menuHandler.ChangeState(MenuStates.ThemeShow);
        }

        void ClickBtnLike()
        {
            auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);

            Application.OpenURL(settings.LinkToLike);
        }

        void ClickBtnRestart()
        {
            this.auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);
            GameEvent.OnRestartGame();
        }

        void BtnSound()
        {
            // The icon is chosen from the value before the flip: if sound is on now, the off
            // sprite is shown and the setting is then turned off.
            scSettings.IconSound.sprite = PrefsCenter.IsSoundOn ? settings.SoundOff : settings.SoundOn;
            PrefsCenter.IsSoundOn = !PrefsCenter.IsSoundOn;

            auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);
        }

        void ClickBtnGift()
        {
            this.auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);

            this.menuHandler.ChangeState(MenuStates.Gift);
        }

        void ClickBtnLeaderBords()
        {
            DebugDevBuild.Log("ClickBtnLeaderBords".StrColored(DebugColors.blue) + leaderboard.LeaderboardID);

            // Nothing is reported or shown unless authentication is enabled in the leaderboard
            // settings.
            if (!leaderboard.DoAuthenticate)
                return;

            // The best level score is reported before the board opens, so the ranking shown can
            // include it.
            LeaderBoardCtrl.ReportScore(PrefsCenter.LvlBestScore, this.leaderboard.LeaderboardID);
            LeaderBoardCtrl.ShowLeaderboard(this.leaderboard.LeaderboardID, leaderboard.DoOpenDirectly);

            if (leaderboard.UseAchievs)
                LeaderBoardCtrl.ReportAchievements(leaderboard.Achievements);
        }

        void ClickBtnAchievsShow()
        {
            DebugDevBuild.Log("ClickBtnAchievsShow".StrColored(DebugColors.blue));

            if (!leaderboard.DoAuthenticate)
                return;

            // Progress is sent before the achievements list opens.
            LeaderBoardCtrl.ReportAchievements(leaderboard.Achievements);
            LeaderBoardCtrl.ShowAchievments();
        }

        void ClickResetAchievs()
        {
            this.auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);

            Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
        }

        void ClickBtnShare()
        {
            // The share sequence needs timed waits, so it runs as a coroutine on the async
            // processor.
            asyncProc.StartCoroutine(IEShare());
        }

        IEnumerator IEShare()
        {
            // The menu and faded background are hidden first so the screenshot shows only the game
            // view.
            ShowPanel(false);

            // A short wait lets a frame render without the panel before the capture.
            yield return new WaitForSeconds(0.01f);

            auPlayer.Play(this.menuHandler.AudioSource, this.settings.ClipCameraShot);
            ShareCtrl.MakeScreenShot();

            // Gives the capture half a second before the share call uses it.
            yield return new WaitForSeconds(0.5f);

            // The share text is built from gameCtrl.LevelScore and sent with the configured game
            // URL.
            ShareCtrl.ShareScreenshotWithText(share.GetMessage(gameCtrl.LevelScore), share.GameUrl);

            yield return new WaitForSeconds(0.1f);

            // Restores what was hidden at the start of the sequence.
            ShowPanel(true);
        }

        void ShowPanel(bool isShow)
        {
            this.menuHandler.BackGroundFaded.SetActive(isShow);
            this.scSettings.PanelGameOver.SetActive(isShow);
        }
    }
}
