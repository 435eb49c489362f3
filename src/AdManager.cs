/*
 * Static wrappers that initialize the Appodeal SDK and show ads only once the SDK reports them
 * loaded.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public static class AdManager {
    public static void InitializeAds() {
        string appKey = "YOUR_APPODEAL_APP_KEY";
        Appodeal.disableLocationPermissionCheck();
        Appodeal.initialize(appKey, 129);
    }

    public static bool RewardedVideoIsReady() {
        return Appodeal.isLoaded(Appodeal.REWARDED_VIDEO);
    }

    public static void ShowRewardedVideo() {
        // When nothing is loaded the call does nothing, so callers can check RewardedVideoIsReady
        // first.
        if (Appodeal.isLoaded(Appodeal.REWARDED_VIDEO)){
            Appodeal.show(Appodeal.REWARDED_VIDEO);
        }
    }

    public static void ShowBanner() {
        if (Appodeal.isLoaded(1)) {
            Appodeal.show(1);
        }
    }
}
