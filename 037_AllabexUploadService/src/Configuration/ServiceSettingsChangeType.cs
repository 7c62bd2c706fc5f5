/*
 * Lists four kinds of configuration-file change: changed, created, deleted, renamed.
 */
namespace Allabex.UploadService.Configuration
{
    public enum ServiceSettingsChangeType
    {
        ConfigFileChanged,
        ConfigFileCreated,
        ConfigFileDeleted,
        ConfigFileRenamed
    }
}
