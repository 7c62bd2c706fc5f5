using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.DbClient;
using Allabex.IDM.Models.Entities;
using Allabex.IDM.Models.Enums;

namespace Allabex.IDM.Adapters;

/// <summary>
/// The IDM database: event pool, temporary links, password dates and settings.
/// </summary>
public interface IIdmAdapter
{
    /// <summary>
    /// Opens a connection and runs a trivial query; throws when the database cannot be reached.
    /// </summary>
    Task CheckConnectionAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);

    /// <summary>
    /// Waiting events of the pool, oldest first, at most limit of them.
    /// </summary>
    Task<List<EventInfo>> GetEventsAsync(ConnectionSettings connectionSettings, int limit, CancellationToken cancellationToken);

    /// <summary>
    /// Stores the status and error message of a processed event.
    /// </summary>
    Task SetEventResultAsync(ConnectionSettings connectionSettings, EventInfo eventInfo, CancellationToken cancellationToken);

    /// <summary>
    /// Puts the events with the status back to wait; returns their count.
    /// </summary>
    Task<int> ResetEventsAsync(ConnectionSettings connectionSettings, RequestStatus status, CancellationToken cancellationToken);

    /// <summary>
    /// Count of pool events by status name ("none" for waiting ones).
    /// </summary>
    Task<Dictionary<string, int>> GetEventStatisticsAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);

    /// <summary>
    /// Lifetime of a temporary link in hours.
    /// </summary>
    Task<int> GetTempLinkLifetimeAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);

    /// <summary>
    /// A new temporary link for the login, living the given hours.
    /// </summary>
    Task<TempLink> CreateTempLinkAsync(ConnectionSettings connectionSettings, string login, int lifetimeHours, CancellationToken cancellationToken);

    /// <summary>
    /// Deletes the temporary links whose time is over; returns their count.
    /// </summary>
    Task<int> DeleteExpiredTempLinksAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);

    /// <summary>
    /// Users whose password is older than the password lifetime setting; none when it is 0.
    /// </summary>
    Task<List<IdmUser>> GetUsersWithExpiredPwdAsync(ConnectionSettings connectionSettings, CancellationToken cancellationToken);
}
