/*
 * Base for the ball's states. A subclass must implement Update; start, stop and physics hooks are
 * empty unless overridden.
 */
using Zenject;
using UnityEngine;
using DG.Tweening;

namespace QuickGolf
{
    public abstract class BallState
    {
        /// <summary>
        /// Shared ball whose components each state reads and changes.
        /// </summary>
        protected Ball ball = null;

        public BallState(Ball ball)
        {
            this.ball = ball;
        }

        public virtual void Start() { }
        public abstract void Update();
        public virtual void Stop() { }
        public virtual void OnTriggerEnter2D(Collider2D other) { }
        public virtual void OnCollisionEnter2D(Collision2D other) { }
        public virtual void OnCollisionExit2D(Collision2D other) { }
    }
}
