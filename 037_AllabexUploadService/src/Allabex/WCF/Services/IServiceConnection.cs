/*
 * Declares a session-required WCF contract where clients call Connect with their ClientInfo,
 * getting a bool, and later Disconnect.
 */
using System.ServiceModel;
using Allabex.WCF.Common;

namespace Allabex.WCF.Services
{
    [ServiceContract(Namespace = "http://allabex.ru", SessionMode = SessionMode.Required, Name = "IServiceConnection")]
    public interface IServiceConnection
    {
        [OperationContract]
        bool Connect(ClientInfo clientInfo);

        [OperationContract]
        void Disconnect();
    }
}
