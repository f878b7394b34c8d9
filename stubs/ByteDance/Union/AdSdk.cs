// Stand-in for the ad service's SDK (ByteDance.Union): no network and no video; a rewarded video loads at
// once and, shown, always reports a verified reward and closes. Only what the game calls.
namespace ByteDance.Union
{
    public static class SDK
    {
        public static AdNative CreateAdNative()
        {
            return new AdNative();
        }
    }

    public class AdNative
    {
        public void LoadRewardVideoAd(AdSlot adSlot, IRewardVideoAdListener listener)
        {
            listener.OnRewardVideoAdLoad(new RewardVideoAd());
        }
    }

    public class AdSlot
    {
        public string CodeId;

        public class Builder
        {
            AdSlot m_pSlot = new AdSlot();

            public Builder SetCodeId(string codeId) { m_pSlot.CodeId = codeId; return this; }
            public AdSlot Build() { return m_pSlot; }
        }
    }

    public class RewardVideoAd
    {
        IRewardAdInteractionListener m_pListener;

        public void SetRewardAdInteractionListener(IRewardAdInteractionListener listener)
        {
            m_pListener = listener;
        }

        public void ShowRewardVideoAd()
        {
            m_pListener.OnAdShow();
            m_pListener.OnRewardVerify(true, 1, "reward");
            m_pListener.OnAdClose();
        }
    }

    public interface IRewardVideoAdListener
    {
        void OnError(int code, string message);

        void OnRewardVideoAdLoad(RewardVideoAd ad);
    }

    public interface IRewardAdInteractionListener
    {
        void OnAdShow();

        void OnAdClose();

        void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName);
    }

    // Ad kinds that the SDK's listener interfaces name; the game loads none of them.
    public class BannerAd { }
    public class DrawFeedAd { }
    public class ExpressAd { }
    public class FeedAd { }
    public class InteractionAd { }
    public class NativeAd { }
    public class SplashAd { }
}
