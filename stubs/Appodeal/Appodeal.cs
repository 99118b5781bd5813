// Stand-in for the Appodeal ad service: prints what is shown and hidden, and answers nothing else.
using System;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int INTERSTITIAL = 1;
        public const int VIDEO = 2;
        public const int BANNER = 4;
        public const int BANNER_BOTTOM = 8;

        /// <summary>
        /// Does nothing in this stub, unlike the Appodeal SDK, which initializes itself for the
        /// given ad types.
        /// </summary>
        public static void initialize(string appKey, int adTypes) { }

        public static void setTesting(bool test) { }

        public static void disableLocationPermissionCheck() { }

        public static void onResume() { }

        public static void show(int adTypes) { Console.WriteLine("[ad] show " + Describe(adTypes)); }

        public static void hide(int adTypes) { Console.WriteLine("[ad] hide " + Describe(adTypes)); }

        private static string Describe(int adTypes)
        {
            switch (adTypes)
            {
                case INTERSTITIAL: return "interstitial";
                case VIDEO: return "video";
                case BANNER_BOTTOM: return "bottom banner";
                default: return "banner";
            }
        }
    }
}
