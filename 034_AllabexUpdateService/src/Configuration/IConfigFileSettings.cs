/*
 * Exposes read-only settings for storage location and credentials, client authorization, admin
 * login limits, debug and request logging, and optional WSDL and update-description files. The
 * Changed event carries ServiceSettingsChangedEventArgs to its subscribers.
 */
using System;
using System.Net;

namespace Allabex.UpdateService.Configuration
{
    public interface IConfigFileSettings
    {
        event EventHandler<ServiceSettingsChangedEventArgs> Changed;

        StorageType StorageType { get; }
        string StorageLocation { get; }
        NetworkCredential StorageCredentials { get; }

        bool AuthorizationRequired { get; }
        bool AuthorizationBasic { get; }
        NetworkCredential AuthorizationCredentials { get; }

        bool AdminEnabled { get; }
        NetworkCredential AdminCredentials { get; }
        int AdminLoginAttempts { get; }
        int AdminLockPeriod { get; }

        bool DebugEnabled { get; }
        bool LogHttpRequest { get; }

        bool WsdlEnabled { get; }
        string WsdlFile { get; }

        bool UpdateDescriptionEnabled { get; }
        string UpdateDescriptionFile { get; }
    }
}
