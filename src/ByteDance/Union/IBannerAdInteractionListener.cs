/*
 * Callbacks for a banner being clicked or shown, each passed an int type.
 */
namespace ByteDance.Union
{
    public interface IBannerAdInteractionListener
    {
        void OnAdClicked(int type);

        void OnAdShow(int type);
    }
}
