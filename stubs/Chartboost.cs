// Stand-in for the Chartboost ad SDK, an ad service that is not rebuilt: each call prints what it
// would show.
using System;

namespace ChartboostSDK
{
    public enum CBLocation { HomeScreen }

    public static class Chartboost
    {
        public static void showInterstitial(CBLocation location) => Console.WriteLine("Chartboost: interstitial at " + location);

        public static void showMoreApps(CBLocation location) => Console.WriteLine("Chartboost: more apps at " + location);
    }
}
