namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This is the interface for handling in-app purchases through an open source (non-default) App Store Kit.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        /// <param name="purchase">The purchase details.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase); // called when a new purchase happens
    }
}
