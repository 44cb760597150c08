/*
 * Idle state whose hooks all do nothing, so the ball stays where it is and ignores physics
 * messages; BallStateDead switches to it at the end.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class BallStateNone : BallState
    {
        public BallStateNone(Ball ball) : base(ball)
        {
        }

        public override void Start()
        {
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }

        public class Factory : Factory<BallStateNone>
        {

        }
    }
}
