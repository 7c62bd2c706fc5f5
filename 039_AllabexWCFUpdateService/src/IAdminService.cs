/*
 * Declares a sessionless WCF contract with one operation that takes a method name and raw byte
 * parameters and returns raw bytes, leaving encoding of both to the two sides.
 */
using System.ServiceModel;
using System.Net.Security;

using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    [ServiceContract(Name = "IAdminService", Namespace = "http://updates.example", SessionMode = SessionMode.NotAllowed, ProtectionLevel = ProtectionLevel.None)]
    public interface IAdminService
    {
        #region Service Methods

        [OperationContract]
        byte[] ExecuteAdminMethod(string methodName, byte[] methodParams);

        #endregion
    }
}
