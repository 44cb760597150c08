namespace QuickGolf
{
    /// <summary>
    /// Start-up values of the game: ads, rate-us and the coin values.
    /// </summary>
    public class InitData
    {
        public AdsData Ads = new AdsData();
        public RateData Rate = new RateData();

        // Level coins are worth RandomInt(levelCoinsMin, levelCoinsMax), the max exclusive.
        public int levelCoinsMin = 1;
        public int levelCoinsMax = 6;
        // Bonus for a chip in: the ball hits the flag before it touches the ground.
        public int coinsChipIn = 5;
    }
}
