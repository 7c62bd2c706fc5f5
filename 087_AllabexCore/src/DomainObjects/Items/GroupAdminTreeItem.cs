using System;
using Allabex.Core.DomainObjects.Nodes;

namespace Allabex.Core.DomainObjects.Items
{
    /// <summary>
    /// A node of the administrator's tree of groups: the row it stands for and whether it is checked.
    /// </summary>
    [Serializable]
    public class GroupAdminTreeItem : DataNavigationItem
    {
        public bool? Checked { get; set; }
    }
}
