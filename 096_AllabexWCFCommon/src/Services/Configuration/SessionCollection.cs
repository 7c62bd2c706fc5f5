using System;
using Allabex.WCF.Common.Synchronization;

namespace Allabex.WCF.Services.Configuration
{
    /// <summary>
    /// The client sessions of a WCF service, found by session id.
    /// </summary>
    [Serializable]
    public class SessionCollection : ThreadSafeStringIgnoreCaseKeyedCollection<SessionInfo>
    {
    }
}
