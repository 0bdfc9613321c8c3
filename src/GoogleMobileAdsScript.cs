using GoogleMobileAds.Api;

/// <summary>
/// The game's one link to the ads SDK. Instance is made on first use and outlives scene loads, so
/// no scene finds it missing.
/// </summary>
public class GoogleMobileAdsScript
{
    private static GoogleMobileAdsScript instance;
    private InterstitialAd interstitial;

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

    public void ShowRewardBasedVideo()
    {
        if (RewardBasedVideoAd.Instance.IsLoaded())
        {
            RewardBasedVideoAd.Instance.Show();
        }
    }
}
