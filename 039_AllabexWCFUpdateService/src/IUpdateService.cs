/*
 * Declares the sessionless WCF contract through which clients query, fetch and store application
 * updates, on top of IServiceConnection. Query operations take an application name and often a
 * version, returning file lists, available versions, the latest update or version history. Fetch
 * operations return a whole Update package or a single file, and the save operations write byte
 * content given with zip and overwrite flags.
 */
using System;
using System.Collections.Generic;

using System.ServiceModel;
using System.ServiceModel.Channels;

using System.Net.Security;

using Allabex.WCF.Services;
using Allabex.WCF.Common;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService
{
    #region Update Contract

    [ServiceContract(Name = "IUpdateService", Namespace = "http://updates.example", SessionMode = SessionMode.NotAllowed, ProtectionLevel = ProtectionLevel.None)]
    public interface IUpdateService : IServiceConnection
    {
        #region Service Methods

        /// <summary>
        /// UpdateManager.GetUpdateFileInfoList, with the same signature, returns null when no
        /// version folder matches.
        /// </summary>
        [OperationContract]
        List<UpdateFileInfo> GetUpdateFileInfoList(string appName, Version version);
        [OperationContract]
        List<UpdateInfo> GetAvailableUpdates(string appName);
        [OperationContract]
        UpdateInfo GetLastUpdateInfo(string appName);
        /// <summary>
        /// In UpdateManager.GetUpdate only the files named in updateFiles go into the package's
        /// zip, not the whole version folder.
        /// </summary>
        [OperationContract]
        Update GetUpdate(string appName, Version version, List<UpdateFileInfo> updateFiles);
        [OperationContract]
        ApplicationInfo GetApplicationInfo(string appName);

        [OperationContract]
        List<UpdateItemInfo> GetUpdateItems(string appName, Version version);
        [OperationContract]
        List<string> GetAvailableUpdateVersions(string appName);
        [OperationContract]
        UpdateInfo2 GetUpdateInfo2(string appName, Version version);
        [OperationContract]
        UpdateInfo2 GetLastUpdateInfo2(string appName);
        [OperationContract]
        VersionHistory GetVersionHistory(string appName, Version version, bool search);
        [OperationContract]
        void UpdateDownloadingBegin(string appName, Version version, List<string> files);
        [OperationContract]
        void UpdateDownloadingEnd(string appName, Version version, List<string> files);
        [OperationContract]
        string CheckBeforeFileUpload(UploadFileInfo fileInfo);
        [OperationContract]
        DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip);
        /// <summary>
        /// Credentials are passed on each call because the contract allows no session that could
        /// hold them between calls.
        /// </summary>
        [OperationContract]
        SaveUpdateFileResponse SaveUpdateFile(CredentialInfo credentials, string appName, Version version, UpdateItemInfo updateItem, byte[] content, bool zipped, bool rewrite);
        [OperationContract]
        SaveUpdateFileResponse SaveFile(CredentialInfo credentials, UploadFileInfo fileInfo, byte[] content, string filePath, bool zipped, bool rewrite);

        #endregion
    }

    #endregion
}
