// Stands in for the Appodeal SDK: the client interface behind the static API.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void disableLocationPermissionCheck();
        void initialize(string appKey, int adTypes);
        bool isLoaded(int adTypes);
        void show(int adTypes);
        void setRewardedVideoCallbacks(IRewardedVideoAdListener listener);
    }
}
