namespace QuickGolf
{
    /// <summary>
    /// PunchCursor calls Start once on entry, Update every tick and Stop on exit.
    /// </summary>
    public abstract class PunchState
    {
        protected PunchCursor punchCursor = null;

        public PunchState(PunchCursor punchCursor)
        {
            this.punchCursor = punchCursor;
        }

        public virtual void Start() { }
        public abstract void Update();
        public virtual void Stop() { }
    }
}
