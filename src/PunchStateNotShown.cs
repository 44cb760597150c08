using Zenject;

namespace QuickGolf
{
    /// <summary>
    /// Hides the cursor. PowerCoeff and the dots stay as they were: the strike reads them right
    /// after this state starts.
    /// </summary>
    public class PunchStateNotShown : PunchState
    {
        public PunchStateNotShown(PunchCursor punchCursor) : base(punchCursor)
        {
        }

        public override void Start()
        {
            punchCursor.SetVisible(false);
        }

        public override void Update()
        {
        }

        public class Factory : Factory<PunchStateNotShown>
        {

        }
    }
}
