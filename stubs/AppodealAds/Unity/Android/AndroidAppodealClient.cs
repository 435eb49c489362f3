// Stands in for the Appodeal SDK's ad network: no network is reached. Initialize marks the asked ad
// types loaded, a rewarded video only while noRewardedVideo is off; while it is on, the rewarded
// video fails to load, which the listener hears at initialize and each time one is set. A loaded
// rewarded video plays at once to its end, and a loaded banner is only logged.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        const int BANNER = 1;
        const int REWARDED_VIDEO = 128;

        // Set by the host's --no-video: no rewarded video is filled.
        public static bool noRewardedVideo;

        int loadedTypes;
        IRewardedVideoAdListener rewardedVideoListener;

        public void disableLocationPermissionCheck()
        {
        }

        public void initialize(string appKey, int adTypes)
        {
            loadedTypes |= adTypes;
            if (noRewardedVideo)
            {
                loadedTypes &= ~REWARDED_VIDEO;
            }
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedVideoListener != null)
            {
                if (noRewardedVideo)
                {
                    rewardedVideoListener.onRewardedVideoFailedToLoad();
                }
                else
                {
                    rewardedVideoListener.onRewardedVideoLoaded();
                }
            }
        }

        public bool isLoaded(int adTypes)
        {
            return (loadedTypes & adTypes) == adTypes;
        }

        public void show(int adTypes)
        {
            if (!isLoaded(adTypes))
            {
                return;
            }
            if ((adTypes & BANNER) != 0)
            {
                Debug.Log("[ads] banner shown");
            }
            if ((adTypes & REWARDED_VIDEO) != 0 && rewardedVideoListener != null)
            {
                rewardedVideoListener.onRewardedVideoShown();
                rewardedVideoListener.onRewardedVideoFinished(1, "runes");
                rewardedVideoListener.onRewardedVideoClosed();
            }
        }

        public void setRewardedVideoCallbacks(IRewardedVideoAdListener listener)
        {
            rewardedVideoListener = listener;
            if (noRewardedVideo && listener != null)
            {
                listener.onRewardedVideoFailedToLoad();
            }
        }
    }
}
