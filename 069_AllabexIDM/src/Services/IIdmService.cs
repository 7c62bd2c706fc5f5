using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Allabex.IDM.HealthCheck;
using Allabex.IDM.Models.Entities;

namespace Allabex.IDM.Services;

/// <summary>
/// The IDM service: processes the event pool of the IDM database against the identity service.
/// </summary>
public interface IIdmService
{
    /// <summary>
    /// The checks at start passed and the pool is being processed.
    /// </summary>
    bool Initialized { get; }

    /// <summary>
    /// Checks the settings and connections (reported to the health check), then processes the
    /// pool until the token is cancelled.
    /// </summary>
    Task StartAsync(IdmServiceHealthCheck healthCheck, CancellationToken cancellationToken);

    Task StopAsync(CancellationToken cancellationToken);

    Task<IdmServiceStatus> GetStatusAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Finds the users whose password has expired and tells the identity service to make them
    /// change it.
    /// </summary>
    Task<List<IdmUser>> GetUsersWithExpiredPwdAsync(CancellationToken cancellationToken);

    /// <summary>
    /// When the identity service can be reached again, puts the events that failed on its
    /// authorization back to wait; returns their count.
    /// </summary>
    Task<int> SyncWithIdAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Deletes the temporary links whose time is over; returns their count.
    /// </summary>
    Task<int> CleanTempLinksAsync(CancellationToken cancellationToken);
}
