/*
 * Flight of a struck ball. Start aims the ball at the cursor's last dot, turns on physics, applies
 * an impulse and plays the punch sound. While it flies, Update samples its velocity between
 * contacts and advances a cooldown for the fall sound. Trigger handlers finish the level, stop the
 * ball at the side bounds or collect coins. Collision handlers handle the flag, which can award
 * extra coins, and ground contacts, which can play a fall sound and set isGroundTouch. That flag
 * chooses the completion sound and is passed to GameEvent.OnLevelComplete.
 */
using System;
using System.Collections;
using Zenject;
using UnityEngine;
using DG.Tweening;

namespace QuickGolf
{
    public class BallStatePunched : BallState
    {
        private readonly Settings settings = null;
        private readonly SceneObjSettings scSettings = null;
        private readonly PunchCursor punchCursor = null;
        private readonly LevelsManager levelManager = null;
        private readonly AsyncProcessor asyncProcessor = null;
        private readonly AudioPlayer auPlayer = null;

        /// <summary>
        /// Set by an Up or Ground contact while the ball is off its spawn position and the flag is
        /// enabled; cleared in Start, 0.02 s after Start, and in Stop.
        /// </summary>
        private bool isGroundTouch = false;

        /// <summary>
        /// Velocity before the latest contact: sampling pauses on collision enter and resumes on
        /// exit, so the bounce does not overwrite it.
        /// </summary>
        private Vector2 lastVelocity = Vector2.zero;

        private bool canMeasure = false;
        /// <summary>
        /// Seconds since the last Up or Ground contact, compared with BallSoundFrequency to limit
        /// fall sounds.
        /// </summary>
        private float timeNoFallSound = 0;

        public BallStatePunched(Settings settings, SceneObjSettings scSettings, Ball ball, PunchCursor punchCursor, LevelsManager lvlManager, AsyncProcessor asyncProcessor, AudioPlayer auPlayer) : base(ball)
        {
            this.settings = settings;
            this.scSettings = scSettings;
            this.punchCursor = punchCursor;
            this.levelManager = lvlManager;
            this.asyncProcessor = asyncProcessor;
            this.auPlayer = auPlayer;
        }

        public TextMesh TxtCoinsExtra { get { return scSettings.TxtCoinsExtraAdd; } }

        public override void Start()
        {
            // Starting at the full interval lets the first landing play the fall sound at once.
            timeNoFallSound = settings.BallSoundFrequency;

            scSettings.ExtraCoinsTrans.gameObject.SetActive(false);
            canMeasure = true;
            isGroundTouch = false;
            // Puts back under the ball a trail that the Dead state or level completion detached,
            // centres it and clears old points before emitting.
            ball.Trails.transform.parent = ball.TransBall;
            ball.Trails.transform.localPosition = new Vector3(0f, 0f, 0f);
            ball.Trails.Clear();
            ball.Trails.emit = true;
            // Atan2 gives the aim angle; for dir (0.6, 0.8) it gives about 53.13 degrees, so
            // transform.right then points along dir.
            var dir = (punchCursor.LastCursotDot.position - ball.GetPos).normalized;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            ball.TransBall.rotation = Quaternion.Euler(0f, 0f, angle);
            ball.RigidBall.simulated = true;
            // Impulse size is PunchForce times PowerCoeff, for example 10 × 0.5 = 5 along the
            // ball's right axis.
            ball.RigidBall.AddForce(ball.TransBall.right * settings.PunchForce * punchCursor.PowerCoeff, ForceMode2D.Impulse);
            auPlayer.Play(ball.AuSource, settings.PunchSound);

            // The spawn point is raised by Radius / 2, so contacts right at launch can set
            // isGroundTouch; this clears any set in the first 0.02 seconds.
            asyncProcessor.StartCoroutine(WaitAndGround(.02f));
        }

        public override void Update()
        {
            timeNoFallSound += Time.deltaTime;

            if (canMeasure) {
                lastVelocity = ball.RigidBall.velocity;
            }
        }

        /// <summary>
        /// Triggers are told apart by GameObject name: an exact completion name, the configured
        /// bound names, or a "Coin" prefix.
        /// </summary>
        public override void OnTriggerEnter2D(Collider2D other)
        {
            if (other.name == "LevelCompleteCollider") {
                // HoleInOneSound plays when isGroundTouch is true and ChipInSound otherwise; the
                // same flag is passed to the level-complete event.
                auPlayer.Play(ball.AuSource, isGroundTouch ? settings.HoleInOneSound : settings.ChipInSound);

                GameEvent.OnLevelComplete(isGroundTouch);
                ball.Trails.emit = false;
                ball.Trails.transform.parent = null;
                // Stops the trail and detaches it so it stays in place, and gives the collider the
                // in-hole physics material.
                ball.ColliderBall.sharedMaterial = settings.BallMatInHole;
            }
            else if (other.name == settings.NameBoundLeft || other.name == settings.NameBoundRight) {
                // Turning off simulation freezes the ball at the bound before the out-of-bounds
                // event is raised.
                ball.RigidBall.simulated = false;
                GameEvent.OnOutOfBounds();
            }
            else if (other.name.StartsWith("Coin")) {
                // The coin is hidden even if the lookup below finds no match; then only an error
                // is logged and no coins are added.
                other.gameObject.SetActive(false);

                bool isFound = false;
                // Matches by transform reference and stops at the first match, so each pickup adds
                // that coin's Value once.
                foreach (var coin in levelManager.CurrentLevel.Coins) {
                    if (other.transform == coin.CoinTrans) {
                        isFound = true;
                        PrefsCenter.CoinsCount += coin.Value;
                        auPlayer.Play(ball.AuSource, settings.CoinSound);
                        break;
                    }
                }

                if (!isFound) {
                    Debug.LogError("Don't find a coin");
                }
            }
        }

        public override void OnCollisionEnter2D(Collision2D other)
        {
            // Freezes lastVelocity for the duration of the contact.
            canMeasure = false;
            // Substring match, checked before Up/Ground, so a name containing both counts as the
            // flag.
            if (other.collider.name.Contains("Flag")) {
                ball.ColliderBall.sharedMaterial = settings.BallMatInHole;
                auPlayer.Play(ball.AuSource, settings.FlagSound);
                // Replaces the ball's velocity with a slow (-0.1, -0.1) drift after hitting the
                // flag.
                ball.RigidBall.velocity = new Vector2(-.1f, -.1f);
                ball.Trails.emit = false;
                // With the flag disabled, later ground contacts can no longer set isGroundTouch.
                levelManager.CurrentLevel.Flag.enabled = false;
                // Extra coins only when the flag is hit before any ground touch.
                if (!isGroundTouch) {
                    ExtraCoinsEarn();
                }
            }
            else if (other.collider.name.Contains("Up") || other.collider.name.Contains("Ground")) {
                // Fall sound needs the cooldown elapsed, a pre-contact y velocity below LessYVel
                // or |x| above BiggerXVel, and the ball over 0.5 units right of spawn; e.g.
                // frequency 0.3, 0.4 s since the last contact, velocity (1, -3), LessYVel 0.5: -3
                // < 0.5, so it plays.
                if (timeNoFallSound >= settings.BallSoundFrequency) {
                    if (lastVelocity.y < settings.LessYVel || Mathf.Abs(lastVelocity.x) > settings.BiggerXVel) {
                        if (ball.GetPos.x > levelManager.CurrentLevel.BallPos.x + .5f) {
                            auPlayer.Play(ball.AuSource, settings.FallSound);
                        }
                    }
                }

                // Unity's Vector3 == compares within a small tolerance, so contacts while the ball
                // still sits at BallPos are ignored.
                if (ball.Position != levelManager.CurrentLevel.BallPos && levelManager.CurrentLevel.Flag.enabled) {
                    isGroundTouch = true;
                }

                // Reset on every Up or Ground contact, whether or not a sound played.
                timeNoFallSound = 0;
            }
        }

        public override void Stop()
        {
            isGroundTouch = false;
        }

        /// <summary>
        /// Velocity sampling resumes once the ball leaves a surface.
        /// </summary>
        public override void OnCollisionExit2D(Collision2D coll)
        {
            canMeasure = true;
        }

        /// <summary>
        /// Shows "+CoinsChipIn" above the flag, fades it while it rises, and adds the same amount
        /// to the saved coin count.
        /// </summary>
        private void ExtraCoinsEarn()
        {
            TxtCoinsExtra.text = "+" + ball.CoinsChipIn;
            scSettings.ExtraCoinsTrans.gameObject.SetActive(true);
            TxtCoinsExtra.color = TxtCoinsExtra.color.SetAlpha(1f);
            // The fades started below end at alpha 0, so the text and material are made opaque
            // again before each new fade.
            settings.MatCoinsExtra.color = Color.white;
            var flag = levelManager.CurrentLevel.Flag;
            var flagPos = levelManager.CurrentLevel.Flag.gameObject.transform.position;
            var finishPos = new Vector3(flagPos.x, flagPos.y + 2, flagPos.z);
            var time = 1f;
            // Label starts at the flag's top and rises 2 units in 1 second; with the flag at y 3
            // and local y scale 2, it moves from y 4 to y 5.
            scSettings.ExtraCoinsTrans.SetPos2D(new Vector3(flagPos.x, flagPos.y + flag.transform.localScale.y / 2));

            asyncProcessor.StartCoroutine(Tools.ChangeColor(settings.MatCoinsExtra, settings.MatCoinsExtra.color.SetAlpha(0f), time));
            asyncProcessor.StartCoroutine(Tools.ChangeColor(TxtCoinsExtra, TxtCoinsExtra.color.SetAlpha(0f), time));
            scSettings.ExtraCoinsTrans.DOMove(finishPos, time);
            PrefsCenter.CoinsCount += ball.CoinsChipIn;
        }

        private IEnumerator WaitAndGround(float waitTime)
        {
            yield return new WaitForSeconds(waitTime);
            isGroundTouch = false;
        }

        [System.Serializable]
        public class SceneObjSettings
        {
            [Tooltip("Extra coins trasnform object")]
            [SerializeField] private Transform extraCoins = null;
            [Tooltip("Text Mest of extra coins")]
            [SerializeField] private TextMesh txtCoinsExtraAdd = null;

            public Transform ExtraCoinsTrans { get { return extraCoins; } }
            public TextMesh TxtCoinsExtraAdd { get { return txtCoinsExtraAdd; } }
        }

        [System.Serializable]
        public class Settings
        {
            [Tooltip("Ball punch force")]
            [SerializeField] private float punchForce;
            [Space(5)]
            [Tooltip("Ball punch audio clip")]
            [SerializeField] private AudioClipHolder punchSound = null;
            [Tooltip("Ball fall audio clip")]
            [SerializeField] private AudioClipHolder fallSound = null;
            /// <summary>
            /// LessYVel is kept between 0 and 1 in the inspector and compared with lastVelocity.y.
            /// </summary>
            [Space(5)]
            [Tooltip("Vertical ball velocity start limit, when fall sound will be played")]
            [Range(0, 1)]
            [SerializeField] private float lessYVel = 0f;
            [Tooltip("Horizontal ball velocity start limit, when fall sound will be played")]
            [SerializeField] private float biggerXVel = 0f;
            [Tooltip("Frequency, when 'ball fall' sound is allowed to play")]
            [SerializeField] private float soundFrequency = 0f;
            [Space(5)]
            [Tooltip("Flag collide audio clip")]
            [SerializeField] private AudioClipHolder flagSound = null;
            [Tooltip("Chip in audio clip")]
            [SerializeField] private AudioClipHolder chipInSound = null;
            [Tooltip("Hole In One audio clip")]
            [SerializeField] private AudioClipHolder holeInOne = null;
            [Tooltip("Coin pickup audio clip")]
            [SerializeField] private AudioClipHolder coinSound = null;
            [Space(5)]
            [Tooltip("Material of extra coin icon")]
            [SerializeField] private Material matCoinsExtra = null;
            [Tooltip("Ball material, when level is completed. In different themes is the same ball's PhysicsMaterial2D, when ball is located in HoleUnder")]
            [SerializeField] private PhysicsMaterial2D ballMatInHole = null;
            /// <summary>
            /// Exact GameObject names of the side-bound triggers; touching either stops the ball.
            /// </summary>
            [SerializeField] private string nameBoundRight = null;
            [SerializeField] private string nameBoundLeft = null;

            public float PunchForce { get { return punchForce; } }
            public AudioClipHolder PunchSound { get { return punchSound; } }
            public AudioClipHolder HoleInOneSound { get { return holeInOne; } }
            public AudioClipHolder ChipInSound { get { return chipInSound; } }
            public AudioClipHolder FallSound { get { return fallSound; } }
            public float BiggerXVel { get { return biggerXVel; } }
            public float BallSoundFrequency { get { return soundFrequency; } }
            public float LessYVel { get { return lessYVel; } }
            public AudioClipHolder FlagSound { get { return flagSound; } }
            public AudioClipHolder CoinSound { get { return coinSound; } }
            public Material MatCoinsExtra { get { return matCoinsExtra; } }
            public PhysicsMaterial2D BallMatInHole { get { return ballMatInHole; } }
            public string NameBoundRight { get { return nameBoundRight; } }
            public string NameBoundLeft { get { return nameBoundLeft; } }
        }

        public class Factory : Factory<BallStatePunched>
        {

        }
    }
}
