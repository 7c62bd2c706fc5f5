using System;
using Allabex.WCF.Common;

namespace Allabex.WCF.Services.Configuration
{
    /// <summary>
    /// A client session of a WCF service, keyed by its session id.
    /// </summary>
    [Serializable]
    public class SessionInfo
    {
        public string SessionId { get; set; }

        public ClientInfo ClientInfo { get; set; }

        public DateTime ConnectTime { get; set; }

        public string GetKey()
        {
            return SessionId;
        }

        public override string ToString()
        {
            return string.Format("{0} ({1:G})", SessionId, ConnectTime);
        }
    }
}
