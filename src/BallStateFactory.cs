/*
 * Turns a BallStates value into a fresh state object through one Zenject factory per state, so
 * each state's constructor dependencies come from the container. Each call returns a new instance.
 * Extra arguments are accepted but not forwarded.
 */
using UnityEngine;
using Zenject;
using ModestTree;

namespace QuickGolf
{
    public class BallStateFactory
    {
        private readonly BallStateStart.Factory stateStartFactory;
        private readonly BallStatePunched.Factory statePunchFactory;
        private readonly BallStateDead.Factory stateDeadFactory;
        private readonly BallStateNone.Factory stateNoneFactory;

        public BallStateFactory(BallStateStart.Factory stateStartFactory, BallStatePunched.Factory statePunchFactory, BallStateDead.Factory stateDeadFactory, BallStateNone.Factory stateNoneFactory)
        {
            this.stateStartFactory = stateStartFactory;
            this.statePunchFactory = statePunchFactory;
            this.stateDeadFactory = stateDeadFactory;
            this.stateNoneFactory = stateNoneFactory;
        }

        /// <summary>
        /// An unhandled enum value fails the ModestTree assertion; the null after it is returned
        /// only if that assertion does not throw.
        /// </summary>
        public BallState Create(BallStates state, params object[] constructorArgs)
        {
            switch (state) {
                case BallStates.Start: return stateStartFactory.Create();
                case BallStates.Dead: return stateDeadFactory.Create();
                case BallStates.Punched: return statePunchFactory.Create();
                case BallStates.None: return stateNoneFactory.Create();
                default: Assert.That(false); return null;
            }
        }
    }
}
