// Stand-in for the mobile ads SDK (GoogleMobileAds.Api), an ad service: an ad loads at once with no
// network, says whether it is loaded, and showing it prints one line and uses it up. A rewarded
// video is watched to the end and then rewards. Only a test sets noFill (the server has no ad to
// give) or closedEarly (the viewer closes the video before its end).
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class InterstitialAd
    {
        public static bool noFill;
        bool loaded;

        public void LoadAd(AdRequest request) { loaded = !noFill; }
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
        public static bool closedEarly;
        public event EventHandler<EventArgs> OnAdRewarded;

        public new void Show()
        {
            base.Show();
            if (!closedEarly)
            {
                OnAdRewarded?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
