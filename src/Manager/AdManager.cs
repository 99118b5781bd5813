/*
 * Wraps the Appodeal SDK as a persistent singleton. It initializes interstitial, video and banner
 * ads at Start and resumes the SDK session when the app regains focus. It also shows or hides a
 * bottom banner and shows an interstitial once every configured number of finished games.
 */
using Assets.Scripts.Extensions;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

using UnityEngine;

namespace Assets.Scripts.Manager
{
    public class AdManager : Singleton<AdManager>
    {
        private const string _ANDROID_APP_KEY = "YOUR_ANDROID_APP_KEY";

        [SerializeField]
        private bool _isTestingMode;

        // Games count to displaying interstitial ad.
        [SerializeField]
        private int _gamesCountToDisplay;
        private int _displayingTime;

        #region Mono.

        private void Start()
        {
            Appodeal.disableLocationPermissionCheck();
            // Test ads are used when the inspector flag is set.
            Appodeal.setTesting(_isTestingMode);
            Appodeal.initialize(
                _ANDROID_APP_KEY,
                Appodeal.INTERSTITIAL | Appodeal.VIDEO | Appodeal.BANNER);
        }

        private void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                // Resume Appodeal session
                Appodeal.onResume();
            }
        }

        #endregion Mono.

        #region Ads Displayings.

        public void ShowBannerAd()
        {
            Appodeal.show(Appodeal.BANNER_BOTTOM);
        }

        public void HideBannerAd()
        {
            // Hide bottom banner.
            Appodeal.hide(Appodeal.BANNER_BOTTOM);
        }

        // Must call method - every end game - for games count check.
        public void HandleInterstitialAd()
        {
            // Counts calls since the last interstitial. The count lives only in memory, so it
            // starts at 0 each session. Example: with _gamesCountToDisplay at 3, calls one and two
            // return, and the third resets the count and shows an ad. A value of 1 or less shows
            // an ad on every call.
            _displayingTime++;

            if (_displayingTime < _gamesCountToDisplay)
            {
                return;
            }
            
            _displayingTime = 0;
            Appodeal.show(Appodeal.INTERSTITIAL);
        }

        #endregion Ads Displayings.
    }
}
