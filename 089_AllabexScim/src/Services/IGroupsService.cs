using Allabex.Scim.Common;

namespace Allabex.Scim.Services;

/// <summary>
/// User groups of the application for the identity manager.
/// </summary>
public interface IGroupsService
{
    /// <summary>
    /// Groups matching the filter; all groups when it is null.
    /// </summary>
    Task<IEnumerable<Group>> GetGroupsAsync(FilterDescriptor filter, CancellationToken cancellationToken);
}
