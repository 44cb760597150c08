namespace QuickGolf
{
    public class AdsData
    {
        public bool isAdmobEnabled = true;
        public bool isUnityEnabled = true;
        // Revive for a video from this level on, every reviveShowEvery game overs.
        public int revivePassedLevel = 2;
        public int reviveShowEvery = 2;
        // An interstitial every interAdChance game overs.
        public int interAdChance = 2;
        // Coins for a rewarded video every coinsRewFrequency game overs, RandomInt(minCoins, maxCoins).
        public int coinsRewFrequency = 3;
        public int minCoins = 10;
        public int maxCoins = 30;
        public string admobInterstitialId = "quickgolf-interstitial";
    }
}
