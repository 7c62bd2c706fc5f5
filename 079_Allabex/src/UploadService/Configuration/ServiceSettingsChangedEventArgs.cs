using System;

namespace Allabex.UploadService.Configuration
{
    /// <summary>
    /// Tells what happened to the config file when IConfigFileSettings.Changed fires.
    /// </summary>
    public class ServiceSettingsChangedEventArgs : EventArgs
    {
        public ServiceSettingsChangedEventArgs(ServiceSettingsChangeType changeType)
        {
            ChangeType = changeType;
        }

        public ServiceSettingsChangeType ChangeType { get; }
    }
}
