// Stand-in for the AdMob banner of Google Mobile Ads, an ad service that is not rebuilt: it prints a
// line when the banner is shown or hidden.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public void Show() => Console.WriteLine("AdMob banner shown");

        public void Hide() => Console.WriteLine("AdMob banner hidden");
    }
}
