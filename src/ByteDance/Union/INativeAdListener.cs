/*
 * A native-ad load ends in either an error or the ad with a raw AndroidJavaObject list.
 */
using UnityEngine;

namespace ByteDance.Union
{
    public interface INativeAdListener
    {
        void OnError(int code, string message);

        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }
}
