using System.Collections.Generic;
using GleyMobileAds;

/// <summary>
/// Structure that represents an advertiser
/// </summary>
public class Advertiser
{
    /// <summary>
    /// All platform specific scripts
    /// </summary>
    public ICustomAds advertiserScript;
    /// <summary>
    /// Advertiser type
    /// </summary>
    public SupportedAdvertisers advertiser;
    /// <summary>
    /// Advertiser constructor
    /// </summary>
    /// <param name="advertiserScript">All platform specific scripts</param>
    /// <param name="mediationSettings">specific to advertiser mediation settings</param>
    /// <param name="platformSettings">specific to platform advertiser settings</param>
    public Advertiser(ICustomAds advertiserScript, MediationSettings mediationSettings, List<PlatformSettings> platformSettings)
    {
        this.advertiserScript = advertiserScript;
        this.mediationSettings = mediationSettings;
        this.platformSettings = platformSettings;
        // Copied from mediationSettings, which therefore must not be null.
        advertiser = mediationSettings.advertiser;
    }

    public MediationSettings mediationSettings;
    public List<PlatformSettings> platformSettings;
}
