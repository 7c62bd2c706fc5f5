/*
 * Reports whatever status and exception other code last assigned to its properties; the check
 * itself probes nothing and ignores the context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Allabex.IDM.HealthCheck;

/// <summary>
/// Проверка синхронизации с ID
/// </summary>
public class IdSyncHealthCheck : IHealthCheck
{
    public HealthStatus HealthStatus { get; set; }
    public Exception Exception { get; set; }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken = new CancellationToken())
    {
        return Task.FromResult(new HealthCheckResult(HealthStatus, exception: Exception));
    }
}
