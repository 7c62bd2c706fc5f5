/*
 * Constant strings for the service name, display name and Russian-language description, plus an
 * event log name and an event source name.
 */
namespace Allabex.SMEV.Service.Services.SmevService
{
	public static class SmevServiceInfo
	{
		public const string SERVICE_NAME = "AllabexSmevService";
		public const string SERVICE_DISPLAY_NAME = "Allabex Smev Service";
		public const string SERVICE_DESCRIPTION = "Сервис взаимодействия со СМЭВ";


		public const string EVENT_LOG_LOG_NAME = "Allabex Smev Service";
		public const string EVENT_LOG_SOURCE = "AllabexSmevService";
	}
}
