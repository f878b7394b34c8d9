/*
 * An interaction-ad load ends in either an error code and message or the ad.
 */
namespace ByteDance.Union
{
    public interface IInteractionAdListener
    {
        void OnError(int code, string message);

        void OnInteractionAdLoad(InteractionAd ad);
    }
}
