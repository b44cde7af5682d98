namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This is the interface for handling default in-app purchases.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Gets the android public key.
        /// </summary>
        /// <returns>The android public key.</returns>
        string AndroidPublicKey {get;}

        /// <summary>
        /// Dtermines whether the specified SKU is valid.
        /// </summary>
        /// <param name="sku">The sku.</param>
        /// <returns>true if the product to valid; otherwise false.</returns>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// Processes the completed in-app purchase.
        /// </summary>
        /// <param name="result">The in-app purchase result.</param>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
    }
}
