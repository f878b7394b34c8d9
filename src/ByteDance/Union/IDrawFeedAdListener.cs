/*
 * A draw-feed load ends in either an error code and message or a list of ads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ByteDance.Union
{
    public interface IDrawFeedAdListener
    {
        void OnError(int code, string message);

        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }
}
