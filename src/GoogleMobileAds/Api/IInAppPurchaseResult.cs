namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This is the interface for the result of a completed default in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product ID.
        /// </summary>
        string ProductId {get;}

        /// <summary>
        /// Acknowledges the product has been granted.
        /// </summary>
        void FinishPurchase();
    }
}
