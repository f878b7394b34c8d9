/*
 * A banner load ends in either an error code and message or a BannerAd.
 */
namespace ByteDance.Union
{
    public interface IBannerAdListener
    {
        void OnError(int code, string message);

        void OnBannerAdLoad(BannerAd ad);
    }
}
