using System;
using GoogleMobileAds.Api;

/// <summary>
/// The game's one link to the ads SDK. Instance is made on first use and outlives scene loads, so
/// no scene finds it missing.
/// </summary>
public class GoogleMobileAdsScript
{
    private static GoogleMobileAdsScript instance;
    private InterstitialAd interstitial;
    private Action onRewarded;

    private GoogleMobileAdsScript()
    {
        RewardBasedVideoAd.Instance.OnAdRewarded += (sender, args) => onRewarded();
    }

    public static GoogleMobileAdsScript Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GoogleMobileAdsScript();
            }
            return instance;
        }
    }

    public void RequestInterstitial()
    {
        interstitial = new InterstitialAd();
        interstitial.LoadAd(new AdRequest());
    }

    public void ShowInterstitial()
    {
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void RequestRewardBasedVideo()
    {
        RewardBasedVideoAd.Instance.LoadAd(new AdRequest());
    }

    /// <summary>
    /// Shows a loaded video and returns true; rewarded runs only when the viewer has watched it to
    /// the end. Returns false when no video is loaded.
    /// </summary>
    public bool ShowRewardBasedVideo(Action rewarded)
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            onRewarded = rewarded;
            RewardBasedVideoAd.Instance.Show();
            return true;
        }
        return false;
    }
}
