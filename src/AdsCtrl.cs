using System;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace QuickGolf
{
    public class AdsCtrl
    {
        public static Action OnRewVideoFinished = () => {};

        private const string rewardedVideoZone = "rewardedVideo";

        private static AdsCtrl instance;

        private string interstitialId;
        private InterstitialAd interstitial;

        public static AdsCtrl GetInstance()
        {
            if (instance == null)
                instance = new AdsCtrl();
            return instance;
        }

        public void InitAdmob(InitData initData)
        {
            interstitialId = initData.Ads.admobInterstitialId;
            LoadInterstitial();
        }

        public void AdmobShowinterstitial()
        {
            if (interstitial == null || !interstitial.IsLoaded())
                return;
            interstitial.Show();
            LoadInterstitial();
        }

        public bool IsUnityAdsReady()
        {
            return Advertisement.IsReady(rewardedVideoZone);
        }

        public void RewardedVideo()
        {
            if (!IsUnityAdsReady())
                return;
            Advertisement.Show(rewardedVideoZone, new ShowOptions { resultCallback = RewardedVideoResult });
        }

        private void LoadInterstitial()
        {
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest());
        }

        private void RewardedVideoResult(ShowResult result)
        {
            if (result == ShowResult.Finished)
                OnRewVideoFinished();
        }
    }
}
