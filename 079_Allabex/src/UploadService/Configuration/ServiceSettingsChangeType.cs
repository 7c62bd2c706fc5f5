/*
 * Lists the kinds of configuration-file events that count as settings changes.
 */
namespace Allabex.UploadService.Configuration
{
    public enum ServiceSettingsChangeType { ConfigFileChanged, ConfigFileCreated, ConfigFileDeleted, ConfigFileRenamed }
}
