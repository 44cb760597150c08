/*
 * Sits on a scene GameObject and turns Unity's 2D trigger and collision messages into static
 * events. Ball, which is not a MonoBehaviour, subscribes to these events and passes each message
 * on to its current state.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class BallHooks : MonoBehaviour
    {
        public void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEnter2D(other);
        }

        private void OnCollisionEnter2D(Collision2D coll)
        {
            CollisionEnter2D(coll);
        }

        private void OnCollisionExit2D(Collision2D coll)
        {
            CollisionExit2D(coll);
        }

        /// <summary>
        /// Delegates and events are static, so no reference to the component is needed to
        /// subscribe.
        /// </summary>
        public delegate void BallHooksCollider(Collider2D other);
        public static event BallHooksCollider TriggerEnter2D;

        public delegate void BallHooksCollision(Collision2D other);
        public static event BallHooksCollision CollisionEnter2D;
        public static event BallHooksCollision CollisionExit2D;
    }
}
