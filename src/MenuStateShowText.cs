/*
 * Shows a message fixed at construction in the handler's game-state text while this state is
 * active; Stop hides the text but leaves the message in it.
 */
namespace QuickGolf
{
    public class MenuStateShowText : MenuState
    {
        readonly string message;

        public MenuStateShowText(MenuHandler menuHandler, string message) : base(menuHandler)
        {
            this.message = message;
        }

        public override void Start()
        {
            this.menuHandler.TxtGameState.text = this.message;
            this.menuHandler.TxtGameState.gameObject.SetActive(true);
        }

        public override void Stop()
        {
            this.menuHandler.TxtGameState.gameObject.SetActive(false);
        }
    }
}
