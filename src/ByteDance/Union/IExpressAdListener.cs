/*
 * An express-ad load ends in either an error code and message or the ad list.
 */
using System.Collections.Generic;

namespace ByteDance.Union
{
    public interface IExpressAdListener
    {
        void OnError(int code, string message);

        void OnExpressAdLoad(List<ExpressAd> ads);
    }
}
