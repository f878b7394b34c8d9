/*
 * Loads and shows a rewarded video for a named event. LoadExpressRewardAd asks the ad SDK's
 * AdNative for a reward-video slot, and the load listener shows the ad as soon as it arrives. The
 * interaction listener carries the same event name through to HippieManager.OnADCallback.
 * InitAdNative must run before any load, because m_pAdNative is set only there.
 */
using ByteDance.Union;
using UnityEngine;

/// <summary>
/// Rewarded video ads: a verified reward raises the ad's event through HippieManager.OnADCallback.
/// </summary>
public class VideoAd
{
    AdNative m_pAdNative;

    public void InitAdNative()
    {
        m_pAdNative = SDK.CreateAdNative();
    }

    public void LoadExpressRewardAd(string strEvent)
    {
        AdSlot adSlot = new AdSlot.Builder().SetCodeId("reward_video").Build();
        m_pAdNative.LoadRewardVideoAd(adSlot, new RewardVideoAdListener(strEvent));
    }

    class RewardVideoAdListener : IRewardVideoAdListener
    {
        string m_strEvent;

        public RewardVideoAdListener(string strEvent)
        {
            m_strEvent = strEvent;
        }

        public void OnError(int code, string message)
        {
            Debug.Log("RewardVideoAd error " + code + ": " + message);
        }

        public void OnRewardVideoAdLoad(RewardVideoAd ad)
        {
            ad.SetRewardAdInteractionListener(new RewardAdInteractionListener(m_strEvent));
            ad.ShowRewardVideoAd();
        }
    }

    class RewardAdInteractionListener : IRewardAdInteractionListener
    {
        string m_strEvent;

        public RewardAdInteractionListener(string strEvent)
        {
            m_strEvent = strEvent;
        }

        public void OnAdShow()
        {
        }

        public void OnAdClose()
        {
        }

        public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
        {
            // An unverified reward never reaches the callback, and neither does a load error,
            // which is only logged, or a closed ad.
            if (rewardVerify)
            {
                HippieManager.Instance.OnADCallback(m_strEvent);
            }
        }
    }
}
