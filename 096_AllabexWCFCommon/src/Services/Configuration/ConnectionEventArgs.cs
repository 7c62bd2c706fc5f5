using System;
using Allabex.WCF.Common;

namespace Allabex.WCF.Services.Configuration
{
    /// <summary>
    /// A client connected to or disconnected from a WCF service; Time is in ticks.
    /// </summary>
    [Serializable]
    public class ConnectionEventArgs : ServiceEventArgsBase
    {
        public ConnectionAction Action { get; set; }

        public ClientInfo ClientInfo { get; set; }

        public string ClientSessionId { get; set; }

        public long Time { get; set; }

        public override string ToString()
        {
            return string.Format("{0}: {1} ({2:G})", Action, ClientSessionId, new DateTime(Time));
        }
    }
}
