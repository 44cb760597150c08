/*
 * Menu state that shows the tap-to-start panel on Start and hides it on Stop. The panel comes from
 * this state's own scene settings rather than from MenuHandler.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateTapToStart : MenuState
    {
        [Serializable]
        public class SceneSettings
        {
            [SerializeField, Tooltip("TapToStart panel")]
            GameObject panelTapToStart;

            public GameObject PanelTapToStart
            {
                get { return this.panelTapToStart; }
            }
        }

        // No tunables yet: the asset's slot that MenuSettingsInstaller binds.
        [Serializable]
        public class Settings
        {
        }

        readonly SceneSettings sceneSettings;

        public MenuStateTapToStart(SceneSettings sceneSettings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.sceneSettings = sceneSettings;
        }

        /// <summary>
        /// Update is not overridden here, so while active this state only keeps the panel shown.
        /// </summary>
        public override void Start()
        {
            this.sceneSettings.PanelTapToStart.SetActive(true);
        }

        public override void Stop()
        {
            this.sceneSettings.PanelTapToStart.SetActive(false);
        }
    }
}
