// Stand-in for the mobile ads SDK (GoogleMobileAds.Api), an ad service: an ad loads at once with no
// network, says whether it is loaded, and showing it prints one line and uses it up.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class InterstitialAd
    {
        bool loaded;

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            Console.WriteLine("[ads] " + GetType().Name + " shown");
            loaded = false;
        }
    }

    public class RewardBasedVideoAd : InterstitialAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();
    }
}
