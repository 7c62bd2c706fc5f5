/*
 * Decorates a users service: each of its five operations is forwarded through TraceAsync.
 * TraceAsync logs a start line with the call's name and one argument, awaits the inner task, and
 * logs an end line with the elapsed milliseconds. Return values and exceptions pass through
 * unchanged.
 */
using System.Diagnostics;
using Allabex.Scim.Common;
using Allabex.Scim.Services;
using Microsoft.Extensions.Logging;

namespace Allabex.Scim.Tracing;

/// <summary>
/// Logs each call of the users service with its arguments and duration.
/// </summary>
public class TracedUsersService : IUsersService
{
    private readonly IUsersService m_inner;
    private readonly ILogger<TracedUsersService> m_logger;

    public TracedUsersService(IUsersService inner, ILogger<TracedUsersService> logger)
    {
        m_inner = inner;
        m_logger = logger;
    }

    public Task<IEnumerable<User>> GetUsersAsync(FilterDescriptor filter, CancellationToken cancellationToken)
    {
        // A null filter formats as two spaces, since each null part interpolates as an empty
        // string.
        return TraceAsync(() => m_inner.GetUsersAsync(filter, cancellationToken), "GetUsers", $"{filter?.Attribute} {filter?.Operator} {filter?.Value}");
    }

    public Task<User> CreateUserAsync(User user, CancellationToken cancellationToken)
    {
        return TraceAsync(() => m_inner.CreateUserAsync(user, cancellationToken), "CreateUser", user?.Login);
    }

    public Task<User> UpdateUserAsync(string id, User user, CancellationToken cancellationToken)
    {
        return TraceAsync(() => m_inner.UpdateUserAsync(id, user, cancellationToken), "UpdateUser", id);
    }

    public Task<bool> DeleteUserAsync(string id, CancellationToken cancellationToken)
    {
        return TraceAsync(() => m_inner.DeleteUserAsync(id, cancellationToken), "DeleteUser", id);
    }

    public Task<bool> SetUserPwdHashAsync(string id, string hash, CancellationToken cancellationToken)
    {
        // Only the id is logged; the hash is handed to the inner service alone.
        return TraceAsync(() => m_inner.SetUserPwdHashAsync(id, hash, cancellationToken), "SetUserPwdHash", id);
    }

    private async Task<T> TraceAsync<T>(Func<Task<T>> call, string name, string argument)
    {
        var stopwatch = Stopwatch.StartNew();
        m_logger.LogInformation("SCIM {Call} ({Argument}) начат", name, argument);
        try
        {
            // The call is made inside try, so even an exception thrown before its task is returned
            // reaches the finally block and gets its end line.
            return await call();
        }
        finally
        {
            m_logger.LogInformation("SCIM {Call} ({Argument}) завершен за {Elapsed} мс", name, argument, stopwatch.ElapsedMilliseconds);
        }
    }
}
