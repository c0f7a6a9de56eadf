/// <summary>
/// Holds the GDPR consent choice, which defaults to Unset, and the supported ad formats.
/// </summary>
public enum GDPRConsent { Unset, Accept, Deny }
public enum SupportedAdTypes { None, Banner, Interstitial, Rewarded }
