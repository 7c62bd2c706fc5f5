/*
 * Holds constant strings for the service's name, display name and description, and for an event
 * log name and source.
 */
namespace Allabex.Smev.Sync.Service.Services.MsuService
{
    public static class ServiceInfo
    {
        public const string ServiceName = @"AllabexSmevSyncService";
        public const string ServiceDisplayName = @"Allabex Smev Sync Service";
        public const string ServiceDescription = @"Сервис синхронизации со СМЭВ";
        public const string EventLogLogName = @"Allabex Smev Sync Service";
        public const string EventLogSource = @"AllabexSmevSyncWindowsService";
    }
}
