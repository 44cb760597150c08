/*
 * Resets the ball for a new shot. Start turns off physics, zeroes the velocity, stops and clears
 * the trail, and shows the ball again. It then places the ball at the current level's BallPos,
 * raised by half of Radius, and sets the volume to full. Update and Stop do nothing, so the ball
 * waits there.
 */
using UnityEngine;
using Zenject;

namespace QuickGolf
{
    public class BallStateStart : BallState
    {
        private LevelsManager levels = null;
  
        public BallStateStart(Ball ball, LevelsManager levels) : base(ball)
        {
            this.levels = levels;
        }

        public override void Start()
        {
            ball.RigidBall.simulated = false;
            ball.RigidBall.velocity = Vector2.zero;
            ball.Trails.emit = false;
            ball.Trails.Clear();
            ball.SetActive(true);
            var pos = levels.CurrentLevel.BallPos;
            // For example, with BallPos (2, 1) and Radius 0.4 the ball is placed at (2, 1.2).
            ball.TransBall.SetPos2D(new Vector2(pos.x, pos.y + ball.Radius / 2));
            ball.AuSource.volume = 1f;
        }

        public override void Update()
        {
        }

        public override void Stop()
        {
        }

        public class Factory : Factory<BallStateStart>
        {

        }
    }
}
