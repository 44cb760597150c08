/*
 * Base for menu screens driven by MenuHandler. Start must be overridden, while the other hooks
 * default to doing nothing, so a screen overrides only what it needs.
 */
namespace QuickGolf
{
	public abstract class MenuState
	{
		protected MenuHandler menuHandler;
		public MenuState(MenuHandler menuHandler)
		{
			this.menuHandler = menuHandler;
		}

		public abstract void Start();

        public virtual void StartWithCoroutine()
        {
            
        }

		public virtual void Update()
		{
			
		}

		public virtual void Stop()
		{
			
		}
		public virtual void Dispose()
		{
			
		}
	}
}
