/*
 * Eight ad kinds, valued 0 to 7 in declaration order.
 */
namespace ByteDance.Union
{
    public enum AdSlotType
    {
        Banner,
        InteractionAd,
        Splash,
        CachedSplash,
        Feed,
        RewardVideo,
        FullScreenVideo,
        DrawFeed
    }
}
