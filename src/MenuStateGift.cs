/*
 * Runs the gift screen. Start records the gift and circle scales and shows the panel. A tap on the
 * gift plays a squash-and-stretch sequence, then a chain of coroutines grows a circle, plays the
 * coin sound and switches to the earn-coins state with a random amount. isClickOnGift stops
 * repeated taps from restarting the chain, and Stop resets the scales and the flag for the next
 * visit. Timing: tap at 0 s, circle at 1.1 s, sound at 1.2 s, state change at 1.6 s.
 */
using System;
using System.Collections;

using UnityEngine;

using DG.Tweening;

namespace QuickGolf
{
    public class MenuStateGift: MenuState
    {
        [Serializable]
        public class SceneObjSettings
        {
            [SerializeField]
            GameObject panelGift;
            [SerializeField]
            GameObject gift;
            [SerializeField]
            GameObject circleGift;

            public GameObject PanelGift
            {
                get { return this.panelGift; }
            }
            public GameObject Gift
            {
                get { return this.gift; }
            }
            public GameObject CircleGift
            {
                get { return this.circleGift; }
            }
        }

        [Serializable]
        public class Settings
        {
            [SerializeField]
            AudioClipHolder coinsGet;
            /// <summary>
            /// Bounds passed to Tools.RandomInt for the gift reward.
            /// </summary>
            [SerializeField, Header("Coins range")]
            int minCoins;
            [SerializeField]
            int maxCoins;

            public AudioClipHolder ClipCoinsGet
            {
                get { return this.coinsGet; }
            }

            public int MinCoins
            {
                get { return this.minCoins; }
            }
            public int MaxCoins
            {
                get { return this.maxCoins; }
            }
        }

        readonly Settings settings;
        readonly SceneObjSettings scSettings;
        readonly AudioPlayer auPlayer;

        public Transform GiftTrans
        {
            get { return this.scSettings.Gift.transform; }
        }

        /// <summary>
        /// Scales read in Start and written back in Stop, so each visit begins from the scene's
        /// size rather than the enlarged end of the last animation.
        /// </summary>
        Vector3 giftOrgScale;
        Vector3 circleOrgScale;
        bool isClickOnGift;

        public MenuStateGift(Settings settings, SceneObjSettings scSettings, AudioPlayer auPlayer, MenuHandler menuHandler): base(menuHandler)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.auPlayer = auPlayer;
        }

        public override void Start()
        {
            giftOrgScale = this.GiftTrans.localScale;
            circleOrgScale = this.scSettings.CircleGift.transform.localScale;
            this.scSettings.CircleGift.SetActive(false);

            this.scSettings.PanelGift.SetActive(true);
            this.menuHandler.BackGroundFaded.SetActive(true);
            this.scSettings.Gift.SetActive(true);

            MenuEvent.OnGiftOpen += OpenGift;
            MenuEvent.OnGetCoins += GetCoins;
        }

        void OpenGift()
        {
            if (!isClickOnGift)
            {
                var seq = DOTween.Sequence();

                // All four targets are computed from the scale at tap time, not from the previous
                // step. Starting from (1, 1, 1), they are about (0.63, 0.83), (1.6, 1.5), (0.67,
                // 0.59) and (2.2, 2.4), each over 0.3 s, for 1.2 s in total.
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x / 1.6f, GiftTrans.localScale.y / 1.2f, GiftTrans.localScale.z), 0.3f));
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x * 1.6f, GiftTrans.localScale.y * 1.5f, GiftTrans.localScale.z), 0.3f));
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x / 1.5f, GiftTrans.localScale.y / 1.7f, GiftTrans.localScale.z), 0.3f));
                seq.Append(GiftTrans.DOScale(new Vector3(GiftTrans.localScale.x * 2.2f, GiftTrans.localScale.y * 2.4f, GiftTrans.localScale.z), 0.3f));

                // The circle starts at 1.1 s, just before the 1.2 s sequence ends, so the two
                // overlap.
                this.menuHandler.Async.StartCoroutine(WaitAndCircleAppear(1.1f));

                // Set at tap time, so further taps before Stop do nothing.
                isClickOnGift = true;
            }
        }

        IEnumerator WaitAndCircleAppear(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            float duration = 0.4f;

            this.scSettings.CircleGift.SetActive(true);
            var scaleBefore = this.scSettings.CircleGift.transform.localScale;
            // The circle grows to 8 times its X and 6 times its Y over 0.4 s.
            this.scSettings.CircleGift.transform.DOScale(new Vector3(scaleBefore.x * 8, scaleBefore.y * 6, scaleBefore.z), duration);

            // The sound starts 0.1 s into the circle growth. The state change follows at 0.5 s,
            // after the 0.4 s circle tween has ended.
            this.menuHandler.Async.StartCoroutine(WaitAndPlayClip(duration - 0.3f));
            this.menuHandler.Async.StartCoroutine(WaitAndStopState(duration + 0.1f));
        }

        IEnumerator WaitAndPlayClip(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            auPlayer.Play(this.menuHandler.AudioSource, settings.ClipCoinsGet);
        }

        IEnumerator WaitAndStopState(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);

            int rndCoins = Tools.RandomInt(settings.MinCoins, settings.MaxCoins);

            //create gift for Coins
            this.menuHandler.ChangeState(MenuStates.EarnCoins, rndCoins);
        }

        /// <summary>
        /// Runs only if the get-coins event fires while this state is subscribed. It leaves for
        /// game over without crediting any coins.
        /// </summary>
        void GetCoins()
        {
            Debug.Log("GetCoins".StrColored(DebugColors.blue));

            this.menuHandler.ChangeState(MenuStates.GameOver);
        }

        public override void Update()
        {

        }

        public override void Stop()
        {
            MenuEvent.OnGiftOpen -= OpenGift;
            MenuEvent.OnGetCoins -= GetCoins;

            this.scSettings.PanelGift.SetActive(false);

            // When Stop follows the chain's state change at 1.6 s, the gift tweens (done at 1.2 s)
            // and the circle tween (done at 1.5 s) have finished, so these restored scales stay.
            this.GiftTrans.localScale = giftOrgScale;
            this.scSettings.CircleGift.transform.localScale = circleOrgScale;
            isClickOnGift = false;
        }
    }
}
