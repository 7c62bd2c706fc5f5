/*
 * Fixed name, display name and description of the service and its event log; the event-log source
 * reuses the service name.
 */
namespace Allabex.SMEV.Service2.SmevService;

public static class SmevServiceInfo
{
    public const string SERVICE_NAME = "AllabexSmevService";
    public const string SERVICE_DISPLAY_NAME = "Allabex Smev Service";
    public const string SERVICE_DESCRIPTION = "Сервис взаимодействия со СМЭВ";
    public const string EVENT_LOG_SOURCE_NAME = SERVICE_NAME;
    public const string EVENT_LOG_LOG_NAME = "Allabex Smev Service";
}
