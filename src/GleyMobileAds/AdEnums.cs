namespace GleyMobileAds
{
    #region Public enums

    /// <summary>
    /// Mediation types Weight and Order
    /// </summary>
    public enum MediationTypes
    {
        /// <summary>
        /// Order is the zero value, so an unset mediation type means Order.
        /// </summary>
        Order,
        Weight
    }

    /// <summary>
    /// All supported advertisers
    /// </summary>
    [System.Serializable]
    public enum SupportedAdvertisers
    {
        /// <summary>
        /// Unity stores serialized enums as integers, so add advertisers at the end rather than
        /// reorder them.
        /// </summary>
        Admob,
        Vungle,
        AdColony,
        Chartboost,
        Unity,
        Heyzap,
        AppLovin,
        Facebook,
        MoPub,
        IronSource
    }

    /// <summary>
    /// Mediation implementations
    /// </summary>
    public enum SupportedMediation
    {
        OrderMediation,
        PercentMediation,
    }

    public enum SupportedPlatforms
    {
        Android,
        iOS,
        Windows
    }

    #endregion
}
