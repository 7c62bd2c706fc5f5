/*
 * Exposes the service's file-based settings as getter-only properties, covering storage, file
 * access, authorization, forwarding headers, upload limits, a web proxy, monitoring and the crypto
 * module. There are no setters, so consumers read values and subscribe to Changed to learn of
 * updates rather than writing settings back. StorageType reuses the FileSystem/Database enum from
 * the service contract, and the proxy settings arrive as one WebProxyParams value rather than
 * separate fields.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace Allabex.UploadService.Configuration
{
    public interface IConfigFileSettings
    {
        event EventHandler<ServiceSettingsChangedEventArgs> Changed;

        StorageType StorageType { get; }
        string StorageLocation { get; }
        bool FileDeleteEnabled { get; }
        bool FileReadOnly { get; }
        List<string> ExcludedExtensions { get; }
        bool AuthorizationRequired { get; }
        bool AuthorizationBasic { get; }
        NetworkCredential AuthorizationCredentials { get; }
        int AuthorizationLoginAttempts { get; }
        int AuthorizationLockPeriod { get; }
        bool AuthorizationUseHashPassword { get; }
        bool UseForwardHeader { get; }
        string CustomForwardHeader { get; }
        bool ClearTempDirOnStart { get; }
        bool DebugEnabled { get; }
        long MaxUploadFileSize { get; }
        string HttpRequestPathBase { get; }
        WebProxyParams WebProxyParams { get; }
        bool LogHttpRequest { get; }
        bool MonitoringEnabled { get; }
        string MonitoringAddress { get; }
        string MonitoringToken { get; }
        bool MonitoringUseWebProxy { get; }
        bool CryptoUseWebProxy { get; }
        string CryptoLogLevel { get; }
        bool CryptoModuleEnabled { get; }
        string CryptoModuleMod { get; }
        bool CryptoEnableFeatures { get; }
    }
}
