/*
 * Keeps the golf ball's scene objects together and runs a swappable state object that drives its
 * behaviour. ChangeState stops the current state, asks BallStateFactory for the next one and
 * starts it. Tick forwards each frame to the current state's Update. Physics messages arrive
 * through BallHooks' static events, which Initialize subscribes to, and are passed on to the
 * current state. States reach the rigidbody, collider, trail, audio source and transform through
 * the properties below.
 */
using System;
using UnityEngine;
using Zenject;
using DG.Tweening;

namespace QuickGolf
{
    public class Ball : ITickable, IInitializable
    {
        /// <summary>
        /// Inspector-assigned references; every ball component is read through this object rather
        /// than looked up at runtime.
        /// </summary>
        private readonly SceneObjSettings sceneSettings = null;

        /// <summary>
        /// Current state; null until the first ChangeState, and Tick and the trigger handler do
        /// nothing while it is null.
        /// </summary>
        private BallState state = null;

        private readonly BallStateFactory stateFactory = null;

        public Ball(SceneObjSettings sceneSettings, BallStateFactory stateFactory)
        {
            this.stateFactory = stateFactory;
            this.sceneSettings = sceneSettings;
        }

        /// <summary>
        /// Called through IInitializable; the subscriptions are to static events, so messages from
        /// any BallHooks component reach this ball.
        /// </summary>
        public void Initialize()
        {
            // Radius is the local x scale; BallStateStart raises the spawn point by Radius / 2.
            Radius = TransBall.localScale.x;
            BallHooks.TriggerEnter2D += OnTriggerEnter2D;
            BallHooks.CollisionEnter2D += OnCollisionEnter2D;
            BallHooks.CollisionExit2D += OnCollisionExit2D;
        }

        public Vector3 GetPos { get { return TransBall.position; } }
        public Rigidbody2D RigidBall { get { return sceneSettings.RigiBall; } }
        public Collider2D ColliderBall { get { return sceneSettings.ColliderBall; } }
        public float Radius { get; private set; }
        public TrailMaker Trails { get { return sceneSettings.Trail; } }
        public Transform TransBall { get { return sceneSettings.BallObj; } }
        /// <summary>
        /// Reward that BallStatePunched adds to the coin count and shows as "+N" when the flag is
        /// hit before any ground touch.
        /// </summary>
        public int CoinsChipIn { get; set; }
        public AudioSource AuSource { get { return sceneSettings.AuSourceBall; } }
        public MeshRenderer MeshRen { get { return sceneSettings.MeshRen; } }
        /// <summary>
        /// Reads the same transform as GetPos and TransBall, but can also move it.
        /// </summary>
        public Vector3 Position { get { return sceneSettings.BallObj.position; } set { sceneSettings.BallObj.position = value; } }
        public Quaternion Rotation { get { return sceneSettings.BallObj.rotation; } set { sceneSettings.BallObj.rotation = value; } }

        /// <summary>
        /// Called every frame through ITickable, so the active state's Update runs once per frame.
        /// </summary>
        public void Tick()
        {
            if (state != null) {
                state.Update();
            }
        }

        public void ClearTrail()
        {
            sceneSettings.Trail.Clear();
        }

        public void SetActive(bool isActive)
        {
            TransBall.gameObject.SetActive(isActive);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other != null && state != null) {
                state.OnTriggerEnter2D(other);
            }
        }

        private void OnCollisionEnter2D(Collision2D coll)
        {
            state.OnCollisionEnter2D(coll);
        }

        private void OnCollisionExit2D(Collision2D coll)
        {
            state.OnCollisionExit2D(coll);
        }

        /// <summary>
        /// The old state's Stop runs before the new state is built, so cleanup such as
        /// BallStateDead hiding its Hurt object happens first; constructorArgs go to the factory,
        /// whose Create does not use them.
        /// </summary>
        public void ChangeState(BallStates state, params object[] constructorArgs)
        {
            if (this.state != null) {
                this.state.Stop();
            }

            this.state = stateFactory.Create(state, constructorArgs);
            this.state.Start();
        }

        /// <summary>
        /// Serializable so Unity shows these fields in the installer's inspector and saves the
        /// scene references there.
        /// </summary>
        [System.Serializable]
        public class SceneObjSettings
        {
            [SerializeField] private Transform ballObj;
            [SerializeField] private AudioSource auSourceBall;
            [SerializeField] private Rigidbody2D rigiBall;
            [SerializeField] private Collider2D colliderBall;
            [SerializeField] private MeshRenderer meshRen;
            [Tooltip("Ball's trail")]
            [SerializeField] private TrailMaker trail;

            public Transform BallObj { get { return ballObj; } }
            public AudioSource AuSourceBall { get { return auSourceBall; } }
            public Rigidbody2D RigiBall { get { return rigiBall; } }
            public Collider2D ColliderBall { get { return colliderBall; } }
            public MeshRenderer MeshRen { get { return meshRen; } }
            public TrailMaker Trail { get { return trail; } }
        }
    }
}
