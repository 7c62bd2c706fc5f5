/*
 * Declares the WCF contracts for the update service. IServiceConnection supplies Connect and
 * Disconnect, and IUpdateService inherits both. IUpdateService adds operations to list
 * applications and versions, read version history and item lists, and fetch update files either
 * whole or as byte ranges.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using Allabex.WCF.Common;
using Allabex.WCF.Services;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.Services
{
    /// <summary>
    /// SessionMode.Required makes WCF reject any binding that cannot carry a session for this
    /// contract.
    /// </summary>
    [ServiceContract(Name = "IServiceConnection", Namespace = "http://allabex.ru", SessionMode = SessionMode.Required)]
    public interface IServiceConnection
    {
        [OperationContract]
        bool Connect(ClientInfo clientInfo);

        [OperationContract]
        void Disconnect();
    }
}

namespace Allabex.WCF.UpdateService
{
    /// <summary>
    /// ProtectionLevel.None tells WCF these messages need neither signing nor encryption.
    /// </summary>
    [ServiceContract(Name = "IUpdateService", Namespace = "http://allabex.ru", SessionMode = SessionMode.NotAllowed, ProtectionLevel = System.Net.Security.ProtectionLevel.None)]
    public interface IUpdateService : IServiceConnection
    {
        [OperationContract]
        UpdateServiceInfo ServiceInfo();

        [OperationContract]
        List<string> GetApplicationNames();

        [OperationContract]
        List<string> GetAvailableUpdateVersions(string appName);

        [OperationContract]
        VersionHistory GetVersionHistory(string appName, Version version, bool search);

        [OperationContract]
        List<UpdateItemInfo> GetUpdateItems(string appName, Version version);

        [OperationContract]
        List<UpdateItemInfo> GetUpdateItems2(string appName, Version version, bool calcChecksum);

        [OperationContract]
        void UpdateDownloadingBegin(string appName, Version version, List<string> files);

        [OperationContract]
        void UpdateDownloadingEnd(string appName, Version version, List<string> files);

        [OperationContract]
        DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip);

        /// <summary>
        /// Returns bytes of the named file between beginByte and endByte, so a large file can be
        /// fetched over several calls.
        /// </summary>
        [OperationContract]
        byte[] GetFilePart(string appName, Version version, string fileName, long beginByte, long endByte);
    }
}
