/*
 * Kinds of change to the configuration file.
 */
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
