/*
 * Offers a revive in exchange for a rewarded video. The OK button asks the ad controller to play
 * one, a finished video calls GameEvent.OnRestartLevel(false), and closing returns to the
 * game-over menu. Start subscribes these handlers and Stop removes them.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateReviveForVideo : MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField]
            GameObject panelReviveVideo;

            public GameObject PanelReviveVideo
            {
                get { return this.panelReviveVideo; }
            }
        }

        readonly SceneObjSettings sceneSettings;

        string rewardedVideoZone;

        public MenuStateReviveForVideo(SceneObjSettings sceneSettings, MenuHandler menuHandler): base(menuHandler)
        {
            this.sceneSettings = sceneSettings;
        }

        public override void Start()
        {
            Debug.Log("RewardedVideo Start".StrColored(DebugColors.blue));

            this.menuHandler.BackGroundFaded.SetActive(true);
            this.sceneSettings.PanelReviveVideo.SetActive(true);

            MenuEvent.OnBtnRewVideoOK += RewardedVideoWatch;
            MenuEvent.OnBtnRewVideoClose += RewVideoClose;

            // Game over also listens to this ad event to grant coins. Unsubscribing in Stop means
            // a finished video no longer triggers this handler once the state is left.
            AdsCtrl.OnRewVideoFinished += RewVideoFinished;
        }

        public override void Stop()
        {
            MenuEvent.OnBtnRewVideoOK -= RewardedVideoWatch;
            MenuEvent.OnBtnRewVideoClose -= RewVideoClose;

            AdsCtrl.OnRewVideoFinished -= RewVideoFinished;

            this.menuHandler.BackGroundFaded.SetActive(false);
            this.sceneSettings.PanelReviveVideo.SetActive(false);
        }

        void RewardedVideoWatch()
        {
            AdsCtrl.GetInstance().RewardedVideo();
        }

        void RewVideoFinished()
        {
            GameEvent.OnRestartLevel(false);
        }

        void RewVideoClose()
        {
            Debug.Log("RewVideoClose".StrColored(DebugColors.lime));

            // No extra argument is passed, so the game-over menu opens with useBonuses false and
            // no bonus button.
            this.menuHandler.ChangeState(MenuStates.GameOver);
        }
    }
}
