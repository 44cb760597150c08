/*
 * Start resets the power to zero with the dots at their closest. Each tick then advances this
 * instance's own timer and recomputes the power from it, so the swing starts over on each entry.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// Keeps the angle and swings PowerCoeff from 0 to 1 and back at the speed of Settings,
    /// spreading the dots with it.
    /// </summary>
    public class PunchStatePower : PunchState
    {
        private readonly Settings settings = null;

        private float time = 0f;

        public PunchStatePower(Settings settings, PunchCursor punchCursor) : base(punchCursor)
        {
            this.settings = settings;
        }

        public override void Start()
        {
            punchCursor.PowerCoeff = 0f;
            punchCursor.SpreadDots(0f);
        }

        public override void Update()
        {
            time += Time.deltaTime;
            // PingPong bounces between 0 and 1; with Speed 2, at 0.3 s time times speed is 0.6 and
            // the power is 0.6, and at 0.7 s it is 1.4, which gives 0.6 on the way back down.
            punchCursor.PowerCoeff = Mathf.PingPong(time * settings.Speed, 1f);
            punchCursor.SpreadDots(punchCursor.PowerCoeff);
        }

        [System.Serializable]
        public class Settings
        {
            [Tooltip("Power change speed, full range per second")]
            [SerializeField] private float speed = 0f;

            public float Speed { get { return speed; } }
        }

        public class Factory : Factory<PunchStatePower>
        {

        }
    }
}
