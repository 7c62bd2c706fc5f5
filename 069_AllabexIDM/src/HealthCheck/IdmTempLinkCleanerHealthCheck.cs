/*
 * Reports the status and exception that other code assigned to its properties; the check itself
 * probes nothing and ignores the context.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Diagnostics.HealthChecks;

namespace Allabex.IDM.HealthCheck;

public class IdmTempLinkCleanerHealthCheck : IHealthCheck
{
    public HealthStatus HealthStatus { get; set; }
    public Exception Exception { get; set; }

    public Task<HealthCheckResult> CheckHealthAsync(HealthCheckContext context, CancellationToken cancellationToken)
    {
        return Task.FromResult(new HealthCheckResult(HealthStatus, exception: Exception));
    }
}
