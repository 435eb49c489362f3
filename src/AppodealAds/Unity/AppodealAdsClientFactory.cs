/*
 * Supplies the ad client used by the API, always the Android implementation.
 */
namespace AppodealAds.Unity
{
    using Android;

    class AppodealAdsClientFactory
    {
        internal static Common.IAppodealAdsClient GetAppodealAdsClient()
        {
            return new Unity.Android.AndroidAppodealClient();
        }
    }
}
