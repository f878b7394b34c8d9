/*
 * Splash callbacks for click, show, skip and timeout; click and show pass an int type.
 */
namespace ByteDance.Union
{
    public interface ISplashAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);

        void OnAdSkip();

        void OnAdTimeOver();
    }
}
