/*
 * Exposes read-only service settings grouped by concern: storage type, location and credentials
 * with delete and read-only flags, authorization, temp-dir clearing, debug logging, upload size
 * limit, web proxy, thumbnails, HTTP request logging, monitoring endpoint, WSDL and crypto-module
 * options. Every property has only a getter, and the Changed event carries
 * ServiceSettingsChangedEventArgs so subscribers learn when the settings change.
 */
using System;
using System.Net;

namespace Allabex.UploadService.Configuration
{
    public interface IConfigFileSettings
    {
        event System.EventHandler<ServiceSettingsChangedEventArgs> Changed;

        //path
        StorageType StorageType
        { get; }
        string StorageLocation
        { get; }
        NetworkCredential StorageCredentials
        { get; }
        bool FileDeleteEnabled
        { get; }
        bool FileReadOnly
        { get; }

        //Authorization
        bool AuthorizationRequired
        { get; }
        bool AuthorizationBasic { get; }
        NetworkCredential AuthorizationCredentials
        { get; }
        bool ClearTempDirOnStart
        { get; }

        //logging
        bool DebugEnabled
        { get; }

        long MaxUploadFileSize
        { get; }

        //web proxy
        WebProxyParams WebProxyParams
        { get; }

        bool ThumbnailGenerate { get; }
        int ThumbnailDefaultSize
        { get; }
        bool LogHttpRequest { get; }

        //monitoring
        bool MonitoringEnabled { get; }
        string MonitoringAddress { get; }
        string MonitoringToken { get; }
        bool MonitoringUseWebProxy { get; }

        /// <summary>
        /// включение WSDL
        /// </summary>
        bool WsdlEnabled { get;}
        /// <summary>
        /// файл WSDL
        /// </summary>
        string WsdlFile { get; }
        
        /// <summary>
        /// This flag is separate from MonitoringUseWebProxy, so crypto and monitoring traffic each
        /// decide on their own whether to use the proxy.
        /// </summary>
        bool CryptoUseWebProxy { get;}

        bool CryptoModuleEnabled { get; }
        string CryptoLogLevel { get; }
        string CryptoModuleMod { get; }
        bool CryptoEnableFeatures { get; }

    }
}
