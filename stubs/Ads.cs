// Stand-in for the ad plug-in, which cannot be had here: an interstitial is only logged, and the GleyMobileAds
// types hold only what Advertiser.cs uses.
using UnityEngine;

public class Advertisements
{
    public static Advertisements Instance { get; } = new Advertisements();

    public void ShowInterstitial()
    {
        Debug.Log("Advertisements: ShowInterstitial");
    }
}

namespace GleyMobileAds
{
    public interface ICustomAds
    {
    }

    public class MediationSettings
    {
        public SupportedAdvertisers advertiser;
    }

    public class PlatformSettings
    {
    }
}
