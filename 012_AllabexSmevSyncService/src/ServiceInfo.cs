/*
 * Fixed identity strings for the service: its name, display name and description, plus its event
 * log name and source.
 */
namespace Allabex.Smev.Sync.Service
{
	public static class ServiceInfo
	{
		public const string ServiceName = "AllabexSmevSyncService";
		public const string ServiceDisplayName = "Allabex Smev Sync Service";
		public const string ServiceDescription = "Сервис синхронизации со СМЭВ";
		public const string EventLogLogName = "Allabex Smev Sync Service";
		public const string EventLogSource = "AllabexSmevSyncWindowsService";
	}
}
