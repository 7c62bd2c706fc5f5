using System.ServiceModel;
using Allabex.WCF.Common;

namespace Allabex.WCF.Services
{
    /// <summary>
    /// Opens and closes a client's connection to the service; the upload contract extends it.
    /// </summary>
    [ServiceContract(Namespace = "http://allabex.ru", Name = "IServiceConnection")]
    public interface IServiceConnection
    {
        [OperationContract]
        bool Connect(ClientInfo clientInfo);

        [OperationContract]
        void Disconnect();
    }
}
