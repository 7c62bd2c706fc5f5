using System;
using Allabex.Core.Data;

namespace Allabex.Core.DomainObjects
{
    /// <summary>
    /// Users and groups as loaded for a mode of <see cref="OutcomeIdentifiers.UsersGroupsIdentifier"/>: a
    /// table of the users (link, link_up of the group, name, is_group).
    /// </summary>
    [Serializable]
    public class UserGroupsOutcome : RelationalOutcome
    {
    }
}
