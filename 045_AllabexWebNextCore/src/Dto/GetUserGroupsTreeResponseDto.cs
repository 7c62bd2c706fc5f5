using System.Collections.Generic;

namespace Allabex.WebNext.Core.Dto
{
    /// <summary>
    /// The tree of users' groups, with whether the object's access is shown with its toolbar ("all") or without ("access").
    /// </summary>
    public class GetUserGroupsTreeResponseDto
    {
        public List<TreeNavigation.WebAccessNode> treeGroups { get; set; }

        public string hasToolbar { get; set; }
    }
}
