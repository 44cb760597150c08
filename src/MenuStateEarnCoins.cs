/*
 * Shows a panel with the number of coins just earned. When the get-coins event fires, it adds that
 * number to the stored coin total, switches to the game-over menu and plays the coin sound. The
 * amount arrives as an extra constructor argument, which the gift and rewarded-video flows pass to
 * ChangeState. Start subscribes to the event and Stop unsubscribes, so only a running instance
 * reacts.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateEarnCoins : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Text, which shows how many coins were earned")]
            Text txtEarnedCoins;
            [SerializeField, Tooltip("CoinsEarned panel")]
            GameObject panelCoinsEarned;

            public Text TxtEarnedCoins
            {
                get
                {
                    return this.txtEarnedCoins;
                }
            }
            public GameObject PanelCoinsEarned
            {
                get
                {
                    return this.panelCoinsEarned;
                }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Get coins sound effect")]
            AudioClipHolder getCoins;

            public AudioClipHolder ClipGetCoins
            {
                get
                {
                    return this.getCoins;
                }
            }
        }

        readonly Settings settings;
        readonly SceneObjSettings scSettings;
        readonly AudioPlayer auPlayer;

        /// <summary>
        /// Amount to credit. It is 0 when the state is built without an extra int, and then
        /// GetCoins adds nothing.
        /// </summary>
        int coinsEarned;

        public MenuStateEarnCoins(Settings settings, SceneObjSettings scSettings, AudioPlayer auPlayer, MenuHandler menuHandler, int coinsEarned = 0): base(menuHandler)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;

            this.coinsEarned = coinsEarned;
        }

        public override void Start()
        {
            this.menuHandler.BackGroundFaded.SetActive(true);
            this.scSettings.PanelCoinsEarned.SetActive(true);
            // Concatenating with an empty string turns the int into text, e.g. 25 becomes "25".
            this.scSettings.TxtEarnedCoins.text = string.Empty + coinsEarned;

            MenuEvent.OnGetCoins += GetCoins;
        }

        /// <summary>
        /// The total is saved before the state change, so it is already stored when the game-over
        /// screen prints PrefsCenter.CoinsCount on Start. GameOver gets no extra argument here, so
        /// its bonus buttons stay hidden.
        /// </summary>
        void GetCoins()
        {
            // set earned coins on PrefsCenter.CoinsCount
            PrefsCenter.CoinsCount += this.coinsEarned;
			// go to GameOverPanel
            this.menuHandler.ChangeState(MenuStates.GameOver);
			// play get coins sound
            this.auPlayer.Play(this.menuHandler.AudioSource, settings.ClipGetCoins);
        }

        public override void Stop()
        {
            MenuEvent.OnGetCoins -= GetCoins;

            this.scSettings.PanelCoinsEarned.SetActive(false);
            this.menuHandler.BackGroundFaded.SetActive(false);
        }
    }
}
