namespace QuickGolf
{
    public class RateData
    {
        // Ask for a rating once, after this many game overs.
        public int showAfter = 3;
        public bool isEnabled = true;
        public string urlIOS = "https://apps.apple.com/app/quickgolf";
        public string urlAndroid = "market://details?id=com.quickgolf";
    }
}
