namespace GoogleMobileAds.Api {

    /// <summary>
    /// Difference possible purchase resolution states.
    /// </summary>
    public enum PurchaseResolutionType {
        /// <summary>
        /// The purchase failed.
        /// </summary>
        Failure = 0,

        /// <summary>
        /// The purchase was successfull.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The purchase was canceled by the customer.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// The customer made a purchase using an invalid product.
        /// </summary>
        InvalidProduct = 3
    }
}
