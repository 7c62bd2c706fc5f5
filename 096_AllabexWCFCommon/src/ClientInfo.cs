using System;
using System.Runtime.Serialization;

namespace Allabex.WCF.Common
{
    /// <summary>
    /// The client that connects to a WCF service (IServiceConnection.Connect).
    /// </summary>
    [Serializable]
    [DataContract]
    public class ClientInfo
    {
    }
}
