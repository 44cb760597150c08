/*
 * Aiming phase of the cursor. Start shows it at the lowest angle with zero power and the dots at
 * their closest. Each tick advances a timer that drives the angle. The timer belongs to this
 * instance, so every entry starts again at MinAngle.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// Shows the cursor with no power and swings its angle from the min to the max limit and
    /// back at the speed of Settings.
    /// </summary>
    public class PunchStateRotate : PunchState
    {
        private readonly Settings settings = null;

        private float time = 0f;

        public PunchStateRotate(Settings settings, PunchCursor punchCursor) : base(punchCursor)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            punchCursor.PowerCoeff = 0f;
            punchCursor.SpreadDots(0f);
            punchCursor.SetAngle(settings.MinAngle);
            punchCursor.SetVisible(true);
        }

        public override void Update()
        {
            time += Time.deltaTime;
            // PingPong over the span keeps the angle within MinAngle..MaxAngle; e.g. with min 10,
            // max 80 and speed 35, the angle is 45 at 1 s, and at 3 s the value 105 bounces back
            // to 35, giving 45 on the way down.
            punchCursor.SetAngle(settings.MinAngle + Mathf.PingPong(time * settings.Speed, settings.MaxAngle - settings.MinAngle));
        }

        [System.Serializable]
        public class Settings
        {
            [Tooltip("Lowest cursor angle, degrees (0 is to the right)")]
            [SerializeField] private float minAngle = 0f;
            [Tooltip("Highest cursor angle, degrees")]
            [SerializeField] private float maxAngle = 0f;
            [Tooltip("Rotation speed, degrees per second")]
            [SerializeField] private float speed = 0f;

            public float MinAngle { get { return minAngle; } }
            public float MaxAngle { get { return maxAngle; } }
            public float Speed { get { return speed; } }
        }

        public class Factory : Factory<PunchStateRotate>
        {

        }
    }
}
