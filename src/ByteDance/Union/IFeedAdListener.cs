/*
 * A feed-ad load ends in either an error code and message or the ad list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface IFeedAdListener
    {
        void OnError(int code, string message);

        void OnFeedAdLoad(IList<FeedAd> ads);
    }
}
