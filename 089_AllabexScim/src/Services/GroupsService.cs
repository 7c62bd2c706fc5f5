using Allabex.Scim.Common;

namespace Allabex.Scim.Services;

/// <summary>
/// User groups of the application, read from its database through <see cref="ScimAdapter"/>.
/// </summary>
public class GroupsService : IGroupsService
{
    private readonly ScimAdapter m_adapter;

    public GroupsService(ScimAdapter adapter)
    {
        m_adapter = adapter;
    }

    public async Task<IEnumerable<Group>> GetGroupsAsync(FilterDescriptor filter, CancellationToken cancellationToken)
    {
        return await m_adapter.GetGroupsAsync(filter, cancellationToken);
    }
}
