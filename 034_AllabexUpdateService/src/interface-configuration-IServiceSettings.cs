/*
 * Defines the storage backends, of which FileSystem is the only member, and the kinds of
 * config-file change a settings update can name.
 */
using System;

namespace Allabex.UpdateService
{
    [Serializable]
    public enum StorageType
    {
        FileSystem
    }
}

namespace Allabex.UpdateService.Configuration
{
    public enum ServiceSettingsChangeType
    {
        ConfigFileChanged,

        ConfigFileCreated,

        ConfigFileDeleted,

        ConfigFileRenamed
    }
}
