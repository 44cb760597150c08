namespace QuickGolf
{
    // The in-game panel (level number) stays up after Stop: it is the HUD for the whole round.
    public class MenuStateStart : MenuState
    {
        public MenuStateStart(MenuHandler menuHandler) : base(menuHandler)
        {
        }

        public override void Start()
        {
            this.menuHandler.PanelInGame.SetActive(true);
            this.menuHandler.TxtLevelNumb.text = string.Empty + this.menuHandler.LevelScore;
        }
    }
}
