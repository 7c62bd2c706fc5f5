/*
 * Request header names for database, server, user and runner, each lowercase with an x- prefix.
 */
namespace Allabex.TaskTracker.Common;

public static class HeaderName
{
    public const string X_DATABASE_NAME = "x-database-name";
    public const string X_SERVER_NAME = "x-server-name";
    public const string X_USER_NAME = "x-user-name";
    public const string X_RUNNER_ID = "x-runner-id";
}
