/*
 * Exposes read-only service settings: where and how files are stored, credentials for storage,
 * client authorization and admin login, admin lockout limits, and logging and description options.
 * Changed lets listeners react when the settings change.
 */
using Allabex.UpdateService.Logging;
using System;

namespace Allabex.UpdateService.Configuration
{
    public interface IConfigFileSettings
    {
        event EventHandler<ServiceSettingsChangedEventArgs> Changed;
        
        StorageType StorageType { get; }

        string StorageLocation { get; }

        System.Net.NetworkCredential StorageCredentials { get; }
        bool AuthorizationRequired { get; }
        bool AuthorizationBasic { get; }
        System.Net.NetworkCredential AuthorizationCredentials { get; }
        bool AdminEnabled { get; }
        System.Net.NetworkCredential AdminCredentials { get; }
        int AdminLoginAttempts { get; }
        int AdminLockPeriod { get; }
        bool DebugEnabled { get; }
        bool LogHttpRequest { get; }
        string HttpRequestPathBase { get; }
        bool UpdateDescriptionEnabled { get; }
        string UpdateDescriptionFile { get; }
    }

    [Serializable]
    public enum StorageType
    {
        /// <summary>
        /// The only storage kind this enum defines.
        /// </summary>
        FileSystem
    }
}
