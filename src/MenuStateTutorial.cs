/*
 * Shows the tutorial panel while active and saves the tutorial as passed when a level is completed
 * during it. The level-complete handler is attached only between Start and Stop, so a completion
 * after Stop changes nothing.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateTutorial : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField, Tooltip("Tutorial panel: how to aim and strike")]
            GameObject panelTutorial;

            public GameObject PanelTutorial
            {
                get { return this.panelTutorial; }
            }
        }

        readonly SceneObjSettings sceneSettings;

        public MenuStateTutorial(SceneObjSettings sceneSettings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.sceneSettings = sceneSettings;
        }

        public override void Start()
        {
            this.sceneSettings.PanelTutorial.SetActive(true);

            GameEvent.OnLevelComplete += TutorialComplete;
        }

        public override void Stop()
        {
            GameEvent.OnLevelComplete -= TutorialComplete;

            this.sceneSettings.PanelTutorial.SetActive(false);
        }

        void TutorialComplete(bool isGroundTouch)
        {
            // The ground-touch flag is ignored: any completion counts.
            PrefsCenter.IsTutorialPassed = true;
        }
    }
}
