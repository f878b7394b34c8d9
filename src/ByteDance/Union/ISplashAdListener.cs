/*
 * A splash-ad load ends in either an error code and message or a SplashAd.
 */
namespace ByteDance.Union
{
    public interface ISplashAdListener
    {
        void OnError(int code, string message);

        void OnSplashAdLoad(SplashAd ad);
    }
}
