// Stand-in for the ad service's banner (not the service): no ad is fetched or shown; each call
// writes one line to standard output.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.position = position;
        }

        /// <summary>
        /// The request is ignored, and no ad is fetched and no load event is raised, unlike the
        /// real plugin, which requests an ad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("ad: banner " + adUnitId + " loaded at " + position);
        }

        public void Show()
        {
            Console.WriteLine("ad: banner shown");
        }

        public void Hide()
        {
            Console.WriteLine("ad: banner hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("ad: banner destroyed");
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }
}
