/*
 * Declares the upload contract: one ExecuteMethod operation that takes a method name and
 * byte-array parameters and returns bytes, plus inherited Connect and Disconnect.
 */
using System.ServiceModel;
using Allabex.WCF.Common;
using Allabex.WCF.Services;

namespace Allabex.WCF.UploadService
{
    [ServiceContractAttribute(Namespace = "http://allabex.ru", SessionMode=SessionMode.NotAllowed,
        Name = "IUploadService", ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface IUploadService : IServiceConnection
    {
        [OperationContractAttribute(Name="ExecuteMethod")]
        byte[] ExecuteMethod(string methodName, byte[] methodParams);
     }
}
