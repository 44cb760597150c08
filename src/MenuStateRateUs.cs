/*
 * Shows the rate-us panel over the faded background and, for either answer, returns to the
 * game-over menu with its bonus buttons enabled. A yes first opens the rating URL for the
 * platform.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateRateUs : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField]
            GameObject panelRateUs;

            public GameObject PanelRateUs
            {
                get { return this.panelRateUs; }
            }
        }

        readonly SceneObjSettings sceneSettings;

        public MenuStateRateUs(SceneObjSettings sceneSettings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.sceneSettings = sceneSettings;
        }

        public override void Start()
        {
            this.menuHandler.BackGroundFaded.SetActive(true);
            this.sceneSettings.PanelRateUs.SetActive(true);

            MenuEvent.OnRateUsYes += RateYes;
            MenuEvent.OnRateUsNo += RateNo;
        }

        public override void Stop()
        {
            MenuEvent.OnRateUsYes -= RateYes;
            MenuEvent.OnRateUsNo -= RateNo;

            this.menuHandler.BackGroundFaded.SetActive(false);
            this.sceneSettings.PanelRateUs.SetActive(false);
        }

        void RateYes()
        {
            // Only iPhone uses the iOS link; every other platform, including the editor, gets the
            // Android one.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Application.OpenURL(this.menuHandler.RateDataObj.urlIOS);
            }
            else
            {
                Application.OpenURL(this.menuHandler.RateDataObj.urlAndroid);
            }

            // The true argument becomes GameOver's useBonuses, so the gift or video button may
            // appear.
            this.menuHandler.ChangeState(MenuStates.GameOver, true);
        }

        void RateNo()
        {
            // Hides the panel at once; Stop hides it again when the state changes.
            this.sceneSettings.PanelRateUs.SetActive(false);

            this.menuHandler.ChangeState(MenuStates.GameOver, true);
        }
    }
}
