using UnityEngine;
using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// The aiming cursor: a row of dots along the root's local x axis, kept on the ball. The
    /// current PunchState turns it, spreads its dots and sets PowerCoeff.
    /// </summary>
    public class PunchCursor : IInitializable, ITickable
    {
        private readonly SceneObjSettings sceneSettings = null;
        private readonly Settings settings = null;
        private readonly PunchStateFactory stateFactory = null;
        private readonly Ball ball = null;

        private PunchState state = null;

        public PunchCursor(SceneObjSettings sceneSettings, Settings settings, PunchStateFactory stateFactory, Ball ball)
        {
            this.sceneSettings = sceneSettings;
            this.settings = settings;
            this.stateFactory = stateFactory;
            this.ball = ball;
        }

        public PunchStates CurrentState { get; private set; }
        // Share of the punch force, 0..1. NotShown keeps it, so the strike reads the power shown.
        public float PowerCoeff { get; set; }
        // BallStatePunched strikes from the ball towards this dot.
        public Transform LastCursotDot { get { return sceneSettings.Dots[sceneSettings.Dots.Length - 1]; } }

        public void Initialize()
        {
            ChangeState(PunchStates.NotShown);
        }

        public void Tick()
        {
            // The root's own z is kept, so the cursor stays in its drawing layer.
            sceneSettings.Root.SetPos2D(ball.GetPos);
            if (state != null) {
                state.Update();
            }
        }

        public void ChangeState(PunchStates state)
        {
            if (this.state != null) {
                this.state.Stop();
            }

            CurrentState = state;
            this.state = stateFactory.Create(state);
            this.state.Start();
        }

        public void SetVisible(bool isVisible)
        {
            sceneSettings.Root.gameObject.SetActive(isVisible);
        }

        public void SetAngle(float angle)
        {
            sceneSettings.Root.SetAngleZ(angle);
        }

        /// <summary>
        /// Places dot i at (spacing * (i + 1), 0, 0), the spacing going from the no-power one at
        /// coeff 0 to the full-power one at coeff 1.
        /// </summary>
        public void SpreadDots(float coeff)
        {
            float spacing = settings.SpacingNoPower + (settings.SpacingFullPower - settings.SpacingNoPower) * coeff;
            for (int i = 0; i < sceneSettings.Dots.Length; i++) {
                sceneSettings.Dots[i].localPosition = new Vector3(spacing * (i + 1), 0f, 0f);
            }
        }

        [System.Serializable]
        public class SceneObjSettings
        {
            [Tooltip("Cursor's root, rotated by the aim angle. The dots are its children")]
            [SerializeField] private Transform root = null;
            [Tooltip("Cursor's dots, from the ball outwards. The last one gives the punch direction")]
            [SerializeField] private Transform[] dots = null;

            public Transform Root { get { return root; } }
            public Transform[] Dots { get { return dots; } }
        }

        [System.Serializable]
        public class Settings
        {
            [Tooltip("Distance between dots, when there is no power")]
            [SerializeField] private float spacingNoPower = 0f;
            [Tooltip("Distance between dots at full power")]
            [SerializeField] private float spacingFullPower = 0f;

            public float SpacingNoPower { get { return spacingNoPower; } }
            public float SpacingFullPower { get { return spacingFullPower; } }
        }
    }
}
