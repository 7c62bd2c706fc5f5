/*
 * Declares the update service operations the client calls over WCF, with no sessions and no
 * message protection: listing an application's versions, reading a version's items and history,
 * fetching one file, and marking the start and end of a download of named files.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.ServiceModel;
using Allabex.WCF.UpdateService.Common;

namespace Allabex.WCF.UpdateService.Client
{
    /// <summary>
    /// The client's copy of the operations of the update service contract that it calls (the
    /// service side is Allabex.WCF.UpdateService.IUpdateService).
    /// </summary>
    [ServiceContract(Name = "IUpdateService", Namespace = "http://updates.example", SessionMode = SessionMode.NotAllowed, ProtectionLevel = ProtectionLevel.None)]
    public interface IUpdateServiceChannel
    {
        [OperationContract]
        List<UpdateItemInfo> GetUpdateItems(string appName, Version version);

        [OperationContract]
        List<string> GetAvailableUpdateVersions(string appName);

        [OperationContract]
        VersionHistory GetVersionHistory(string appName, Version version, bool search);

        [OperationContract]
        void UpdateDownloadingBegin(string appName, Version version, List<string> files);

        [OperationContract]
        void UpdateDownloadingEnd(string appName, Version version, List<string> files);

        /// <summary>
        /// The reply carries the whole content in one message; zip asks for it gzipped, and the
        /// reply's Zipped flag says whether it is.
        /// </summary>
        [OperationContract]
        DownloadUpdateFileInfo GetUpdateFile(string appName, Version version, string fileName, bool zip);
    }
}
