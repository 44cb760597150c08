/*
 * Shows a shot clock that drains over ShotTime seconds and raises GameEvent.OnTimeUp when it runs
 * out. While the clock is shown, the close button raises GameEvent.OnGameOverFromClose. Start
 * resets the time, the fill and the subscription, and Stop undoes all three.
 */
using System;
using UnityEngine;

namespace QuickGolf
{
    public class MenuStateTimerShow : MenuState
    {
        [Serializable]
        public class Settings
        {
            [SerializeField, Tooltip("Seconds the player has for a shot")]
            float shotTime;

            public float ShotTime
            {
                get { return this.shotTime; }
            }
        }

        readonly Settings settings;

        float timeLeft;
        bool isTimeUp;

        public MenuStateTimerShow(Settings settings, MenuHandler menuHandler) : base(menuHandler)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            this.timeLeft = this.settings.ShotTime;
            this.isTimeUp = false;

            this.menuHandler.Indicator.fillAmount = 1f;
            this.menuHandler.Clock.gameObject.SetActive(true);
            this.menuHandler.BtnClose.SetActive(true);

            MenuEvent.OnBtnClose += BtnClose;
        }

        public override void Update()
        {
            // Blocks a second OnTimeUp on later frames if this state is still updated after time
            // ran out.
            if (this.isTimeUp)
                return;

            this.timeLeft -= Time.deltaTime;
            // The fill is the remaining share, clamped to 0..1; e.g. ShotTime 5 with 2 seconds
            // left gives 0.4, and a frame that overshoots below zero gives 0.
            this.menuHandler.Indicator.fillAmount = Mathf.Clamp01(this.timeLeft / this.settings.ShotTime);

            if (this.timeLeft <= 0f)
            {
                // Set first: OnTimeUp changes the menu state, which stops this one.
                this.isTimeUp = true;
                GameEvent.OnTimeUp();
            }
        }

        public override void Stop()
        {
            MenuEvent.OnBtnClose -= BtnClose;

            this.menuHandler.Clock.gameObject.SetActive(false);
            this.menuHandler.BtnClose.SetActive(false);
        }

        void BtnClose()
        {
            GameEvent.OnGameOverFromClose();
        }
    }
}
