/*
 * PunchCursor.ChangeState calls Create on every switch, so the swing timers of the rotate and
 * power states restart from zero each time the cursor enters them.
 */
using ModestTree;

namespace QuickGolf
{
    /// <summary>
    /// Maps each PunchStates value to its Zenject factory, so every state gets a new instance.
    /// </summary>
    public class PunchStateFactory
    {
        private readonly PunchStateNotShown.Factory stateNotShownFactory;
        private readonly PunchStateRotate.Factory stateRotateFactory;
        private readonly PunchStatePower.Factory statePowerFactory;

        public PunchStateFactory(PunchStateNotShown.Factory stateNotShownFactory, PunchStateRotate.Factory stateRotateFactory, PunchStatePower.Factory statePowerFactory)
        {
            this.stateNotShownFactory = stateNotShownFactory;
            this.stateRotateFactory = stateRotateFactory;
            this.statePowerFactory = statePowerFactory;
        }

        public PunchState Create(PunchStates state)
        {
            switch (state) {
                case PunchStates.NotShown: return stateNotShownFactory.Create();
                case PunchStates.Rotate: return stateRotateFactory.Create();
                case PunchStates.Power: return statePowerFactory.Create();
                // A new PunchStates value needs its own case and factory here, or this assertion
                // fails.
                default: Assert.That(false); return null;
            }
        }
    }
}
