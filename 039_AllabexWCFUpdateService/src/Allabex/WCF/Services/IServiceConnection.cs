using System.ServiceModel;
using Allabex.WCF.Common;

namespace Allabex.WCF.Services
{
    /// <summary>
    /// Connect and Disconnect of a client, the first and last calls of its work with the service.
    /// </summary>
    [ServiceContract(Name = "IServiceConnection", Namespace = "http://updates.example")]
    public interface IServiceConnection
    {
        [OperationContract]
        bool Connect(ClientInfo clientInfo);

        [OperationContract]
        void Disconnect();
    }
}
