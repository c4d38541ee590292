/*
 * Keeps one shared instance that starts the Android Mobile Ads SDK through Unity's Java bridge:
 * Initialize reads the current Unity activity and passes it, with the app id, to the static Java
 * initialize method.
 */
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Android
{
    public class MobileAdsClient : IMobileAdsClient
    {
        #region Singleton

        private static MobileAdsClient instance = new MobileAdsClient();
        /// <summary>
        /// Private, so the static field above is the only instance that can exist.
        /// </summary>
        private MobileAdsClient() {}
        public static MobileAdsClient Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        #region IMobileAdsClient implementation

        public void Initialize(string appId)
        {
            AndroidJavaClass playerClass =
                new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity =
                playerClass.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaClass mobileAdsClass =
                new AndroidJavaClass("com.google.android.gms.ads.MobileAds");
            mobileAdsClass.CallStatic("initialize", activity, appId);
        }

        #endregion
    }
}
