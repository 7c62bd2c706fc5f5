/*
 * A System.Timers.Timer that also carries its target URL and service ID. Its interval is converted
 * from seconds to milliseconds, so 60 becomes 60000.
 */
using System;
using System.Timers;

namespace Allabex.RemoteMessaging.Tools.Wakeup
{
    public class PingTimer : Timer
    {
        public PingTimer(OnStartArgs args)
        {
            this.Interval = args.PingInterval * 1000;

            this.ServiceID = args.ServiceID;
            this.Url = args.Url;
        }

        public string ServiceID { get; private set; }

        public Uri Url { get; private set; }
    }
}
