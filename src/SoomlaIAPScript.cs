using Soomla.Store;

/// <summary>
/// Store assets handed to SoomlaStore.Initialize by CarSelection.
/// </summary>
public class SoomlaIAPScript : IStoreAssets
{
    public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_ads_lifetime";
}
