/*
 * Wraps a groups service so that each GetGroupsAsync call is logged twice: once before it is
 * forwarded, with the filter's attribute, operator and value, and once in a finally block with the
 * elapsed milliseconds. Because of the finally block, the end line is written even when the inner
 * call throws or is cancelled, and its results and exceptions pass through unchanged.
 */
using System.Diagnostics;
using Allabex.Scim.Common;
using Allabex.Scim.Services;
using Microsoft.Extensions.Logging;

namespace Allabex.Scim.Tracing;

/// <summary>
/// Logs each call of the groups service with its filter and duration.
/// </summary>
public class TracedGroupsService : IGroupsService
{
    private readonly IGroupsService m_inner;
    private readonly ILogger<TracedGroupsService> m_logger;

    public TracedGroupsService(IGroupsService inner, ILogger<TracedGroupsService> logger)
    {
        m_inner = inner;
        m_logger = logger;
    }

    public async Task<IEnumerable<Group>> GetGroupsAsync(FilterDescriptor filter, CancellationToken cancellationToken)
    {
        var stopwatch = Stopwatch.StartNew();
        // The null-conditional reads let a call without a filter through; the three parts are then
        // logged as null.
        m_logger.LogInformation("SCIM GetGroups ({Attribute} {Operator} {Value}) начат", filter?.Attribute, filter?.Operator, filter?.Value);
        try
        {
            return await m_inner.GetGroupsAsync(filter, cancellationToken);
        }
        finally
        {
            m_logger.LogInformation("SCIM GetGroups завершен за {Elapsed} мс", stopwatch.ElapsedMilliseconds);
        }
    }
}
