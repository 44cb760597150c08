/*
 * Runs the themes shop screen. Start shows the faded background and the shop panel, refreshes the
 * coin count and every theme item, then subscribes to theme purchases and the back button. Stop
 * removes both subscriptions before it hides the panels. A purchase plays the buy sound and
 * refreshes the screen again. Back plays the click sound and asks MenuHandler to switch to
 * GameOver.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace QuickGolf
{
    public class MenuStateTheme : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Themes shop panel")]
            GameObject panelThemes;
            [SerializeField, Tooltip("Text, which shows the player's coins")]
            Text txtCoins;

            public GameObject PanelThemes
            {
                get { return this.panelThemes; }
            }
            public Text TxtCoins
            {
                get { return this.txtCoins; }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Theme bought sound effect")]
            AudioClipHolder buyTheme;

            public AudioClipHolder ClipBuyTheme
            {
                get { return this.buyTheme; }
            }
        }

        readonly Settings settings;
        readonly SceneObjSettings scSettings;
        readonly AudioPlayer auPlayer;
        readonly SignalThemeBuy signalBuy;

        public MenuStateTheme(Settings settings, SceneObjSettings scSettings, AudioPlayer auPlayer, SignalThemeBuy signalBuy, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;
            this.signalBuy = signalBuy;
        }

        public override void Start()
        {
            this.menuHandler.BackGroundFaded.SetActive(true);
            this.scSettings.PanelThemes.SetActive(true);
            Refresh();

            // The handlers are attached only between Start and Stop, so buy and back events are
            // ignored while the shop is closed; a second Start without a Stop would attach each
            // handler twice.
            this.signalBuy.Listen(ThemeBought);
            MenuEvent.OnBackFromThemes += Back;
        }

        public override void Stop()
        {
            this.signalBuy.Unlisten(ThemeBought);
            MenuEvent.OnBackFromThemes -= Back;

            this.scSettings.PanelThemes.SetActive(false);
            this.menuHandler.BackGroundFaded.SetActive(false);
        }

        void ThemeBought()
        {
            this.auPlayer.Play(this.menuHandler.AudioSource, this.settings.ClipBuyTheme);
            Refresh();
        }

        // coins and every item's texts and lock
        void Refresh()
        {
            // Read from PrefsCenter on each refresh, so it shows the saved value at that moment.
            this.scSettings.TxtCoins.text = string.Empty + PrefsCenter.CoinsCount;

            foreach (UITheme theme in this.menuHandler.MenuThemes)
            {
                theme.Refresh();
            }
        }

        void Back()
        {
            this.auPlayer.Play(this.menuHandler.AudioSource, this.menuHandler.Click);

            this.menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
