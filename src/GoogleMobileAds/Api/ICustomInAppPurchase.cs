namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This is the interface for in-app purchases handled by an open source (non-default) App Store Kit.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product ID associated with this custom in-app purchase.
        /// </summary>
        string ProductId {get;}

        /// <summary>
        /// Records the resolution of the purchase.
        /// </summary>
        /// <param name="resolution">The customer's decision on the purchase.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
