/*
 * Declares a sessionless WCF contract for moving files: UploadFile sends a request to the service
 * and DownloadUpdateFile fetches an update file, with the request and response message types
 * carrying all the data.
 */
using System.ServiceModel;
using System.Net.Security;

using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    #region Download Contract

    /// <summary>
    /// ProtectionLevel.None asks for neither signing nor encryption of this contract's messages.
    /// </summary>
    [ServiceContract(Name = "IDownloadService", Namespace = "http://updates.example", SessionMode = SessionMode.NotAllowed, ProtectionLevel = ProtectionLevel.None)]
    public interface IDownloadService
    {
        #region Service Methods

        #region Uploading (Kladovshik -> Service)

        [OperationContract]
        UploadFileResponse UploadFile(UploadFileRequest request);

        #endregion Uploading (Kladovshik -> Service)

        [OperationContract]
        DownloadUpdateFileResponse DownloadUpdateFile(DownloadUpdateFileRequest request);

        #endregion
    }

    #endregion
}
