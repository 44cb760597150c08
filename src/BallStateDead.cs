/*
 * Death sequence for the ball. Start hides the ball, detaches its trail and shows a Hurt animator
 * at the ball's position, then sets the animator's bool at the end of the frame. Update polls the
 * Hurt sprite renderer until it shows the last sprite of the animation. It then starts a coroutine
 * that resets the animator, hides Hurt and switches the ball to the None state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Zenject;

namespace QuickGolf
{
    public class BallStateDead : BallState
    {
        private readonly Settings settings = null;
        private readonly SceneObjSettings sceneSettings = null;
        private readonly AsyncProcessor asynProc = null;

        /// <summary>
        /// Animator parameter name, set true to start the hurt animation and false when it ends.
        /// </summary>
        private readonly string _isHurt = "IsHurt";

        public BallStateDead(Settings settings, SceneObjSettings sceneSettings, AsyncProcessor asynProc, Ball ball) : base(ball)
        {
            this.settings = settings;
            this.sceneSettings = sceneSettings;
            this.asynProc = asynProc;
        }

        public override void Start()
        {
            // Detaching first stops the trail from being deactivated along with the ball's
            // GameObject on the next line.
            ball.Trails.transform.parent = null;
            ball.SetActive(false);
            sceneSettings.Hurt.transform.position = ball.GetPos;
            sceneSettings.Hurt.gameObject.SetActive(true);
            // Plain classes cannot run coroutines, so the AsyncProcessor component runs them.
            asynProc.StartCoroutine(IESetBoolToAnimator(true));
        }

        private IEnumerator IESetBoolToAnimator(bool isHurt)
        {
            // Delays the bool until the end of the frame in which Hurt was activated.
            yield return new WaitForEndOfFrame();

            sceneSettings.Hurt.SetBool(_isHurt, isHurt);
        }

        public override void Update()
        {
            // Both conditions must hold; IEStop clears the sprite and deactivates Hurt, so later
            // frames fail the check.
            if (sceneSettings.HurtSpriteRen.sprite == settings.LastPic && sceneSettings.Hurt.gameObject.activeInHierarchy) {
                asynProc.StartCoroutine(IEStop());
            }
        }

        public override void Stop()
        {
            sceneSettings.Hurt.gameObject.SetActive(false);
        }

        private IEnumerator IEStop()
        {
            yield return new WaitForEndOfFrame();

            sceneSettings.Hurt.SetBool(_isHurt, false);
            sceneSettings.HurtSpriteRen.sprite = null;
            sceneSettings.Hurt.gameObject.SetActive(false);
            // Switching state calls Stop here, which deactivates Hurt again, and None then leaves
            // the ball idle.
            ball.ChangeState(BallStates.None);
        }

        [System.Serializable]
        public class SceneObjSettings
        {
            [Tooltip("Animator of Hurt prefab")]
            [SerializeField] private Animator hurt;
            /// <summary>
            /// Compared by reference with Settings.LastPic to detect the end of the animation.
            /// </summary>
            [Tooltip("Last SpriteRenderer in the HurtAnim animation")]
            [SerializeField] private SpriteRenderer hurtSpriteRen;

            public Animator Hurt { get { return hurt; } }
            public SpriteRenderer HurtSpriteRen { get { return hurtSpriteRen; } }
        }

        [System.Serializable]
        public class Settings
        {
            [Tooltip("Last sprite in the HurtAnim animation")]
            [SerializeField] private Sprite lastPic = null;

            public Sprite LastPic { get { return lastPic; } }
        }

        /// <summary>
        /// Zenject factory that builds the state and injects its constructor arguments.
        /// </summary>
        public class Factory : Factory<BallStateDead>
        {

        }
    }
}
