/*
 * Holds the service name, which is reused as the authorization scope.
 */
namespace Allabex.TaskTracker.Common;

public static class Constants
{
    public const string SERVICE_NAME = "TaskTracker";
}
