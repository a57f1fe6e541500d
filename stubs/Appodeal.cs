// Stand-in for the Appodeal ad SDK, written here from the game's calls and not the SDK's code: no ad
// is fetched or shown; each call prints one line and the banner's state is kept.
using System;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 1, BANNER = 2, BANNER_BOTTOM = 4;
        public static bool bannerShown;

        public static void initialize(string appKey, int adTypes) => Console.WriteLine("ad initialize");

        public static bool show(int adType)
        {
            bannerShown |= adType == BANNER_BOTTOM;
            Console.WriteLine(adType == INTERSTITIAL ? "ad show interstitial" : "ad show banner");
            return true;
        }

        public static void hide(int adType)
        {
            bannerShown = false;
            Console.WriteLine("ad hide banner");
        }
    }
}
